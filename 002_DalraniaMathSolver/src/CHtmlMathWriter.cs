/*
 * Builds an HTML document with HtmlAgilityPack to show worked solutions. Each public Append method
 * adds a paragraph, heading, rule line or error to one shared container div, and expressions and
 * equations render themselves as MathML into a math element created here. Initialize must run
 * first, since it creates the document and the div that every append writes to. For a full page it
 * also adds a head that loads MathJax and styles, and a body for the div to nest in. Rule keys
 * become text through the translator, and GetHtml or SaveToHTML read the finished document.
 */
namespace Dalrania.MathSolver {
    using System;

    using HtmlAgilityPack;

    public class CHtmlMathWriter {
        /// <summary>
        /// Null until Setup runs. Every Append and Create method dereferences it, so they all need
        /// Setup or Initialize first.
        /// </summary>
        private HtmlDocument   _Document;
        /// <summary>
        /// Set only by CreateBody, so it stays null for a fragment, and CreateDiv then attaches the
        /// div to the document root.
        /// </summary>
        private HtmlNode       _Body;
        /// <summary>
        /// The container every Append method writes into. CreateDiv must have run, or appends fail
        /// on null.
        /// </summary>
        private HtmlNode       _div;
        private CTranslator    _Translator;
        /// <summary>
        /// When true, each math element gets the MathML namespace attribute.
        /// </summary>
        private bool           _bFullMarkup;

        public CHtmlMathWriter(bool bFullMarkup, CTranslator translator) {
            _bFullMarkup = bFullMarkup;
            _Translator = translator;
        }

        /// <summary>
        /// Adds a paragraph whose h2 heading holds sText as raw HTML, followed by the rendered
        /// expression in the same paragraph.
        /// </summary>
        public void AppendExpression(string sText, CExpression expression) {
            HtmlNode p = _Document.CreateElement("p");
            _div.AppendChild(p);
            HtmlNode node = _Document.CreateElement("h2");
            node.InnerHtml = sText;
            p.AppendChild(node);
            AppendExpression(ref p, expression);
        }

        public void AppendEquation(CEquation equation) {
            HtmlNode p = _Document.CreateElement("p");
            _div.AppendChild(p);
            AppendEquation(ref p, equation);
        }

        public void AppendEquation(string sText, CEquation equation) {
            HtmlNode p = _Document.CreateElement("p");
            _div.AppendChild(p);
            HtmlNode node = _Document.CreateElement("h2");
            node.InnerHtml = sText;
            p.AppendChild(node);
            AppendEquation(ref p, equation);
        }
      
        /// <summary>
        /// Creates the math element and attaches it under node. The expression then builds its
        /// MathML children into it using this document.
        /// </summary>
        private void AppendExpression(ref HtmlNode node, CExpression expression) {
            HtmlNode math = _Document.CreateElement("math");
            if(_bFullMarkup) {
                math.SetAttributeValue("xmlns", "http://www.w3.org/1998/Math/MathML");
            }

            node.AppendChild(math);
            expression.BuildMathML(ref _Document, ref math, null);
        }

        /// <summary>
        /// Works like the expression overload, but the equation builds its own MathML.
        /// </summary>
        private void AppendEquation(ref HtmlNode node, CEquation equation) {
            HtmlNode math = _Document.CreateElement("math");
            if(_bFullMarkup) {
                math.SetAttributeValue("xmlns", "http://www.w3.org/1998/Math/MathML");
            }

            node.AppendChild(math);
            equation.BuildMathML(ref _Document, ref math, null);
        }

        /// <summary>
        /// Puts the math element straight into the div, with no paragraph or heading around it.
        /// </summary>
        public void AppendExpression(CExpression expression) {
            AppendExpression(ref _div, expression);
        }

        public void AppendExpression(CExpression expression, int nStep, ETranslatorKey eRule, string sHtmlSize) { 
            AppendExpression(expression, nStep, _Translator.Translate(eRule), sHtmlSize);
        }

        /// <summary>
        /// sHtmlSize is used as the heading's element name, for example "h3". A step of -1 shows
        /// only the rule. Otherwise the number shown is nStep + 1 followed by a space, so step 0
        /// with rule "Simplify" gives "1 Simplify". Only -1 suppresses the number here, whereas the
        /// equation overload suppresses it for any negative step.
        /// </summary>
        public void AppendExpression(CExpression expression, int nStep, string sRule, string sHtmlSize) {
            HtmlNode p = _Document.CreateElement("p");
            _div.AppendChild(p);

            HtmlNode node = _Document.CreateElement(sHtmlSize);
            if(nStep == -1) {
                node.InnerHtml = sRule;
            } else {
                node.InnerHtml = (nStep + 1) + " " + sRule;
            }

            p.AppendChild(node);
            AppendExpression(ref p, expression);
        }

        public void AppendRule(int nStep, ETranslatorKey eRule) {
            AppendRule(nStep, _Translator.Translate(eRule));
        }

        /// <summary>
        /// Writes only a numbered h3 line with no math, in the "n. " form, so step 2 appears as "3.
        /// " followed by the rule text.
        /// </summary>
        private void AppendRule(int nStep, string sRule) {
            HtmlNode p = _Document.CreateElement("p");
            _div.AppendChild(p);

            HtmlNode node = _Document.CreateElement("h3");
            node.InnerHtml = (nStep + 1) + ". " + sRule;
            p.AppendChild(node);
        }

        public void AppendEquation(CEquation equation, int nStep, ETranslatorKey eTranslatorKey, string sSize = "h3") {
            AppendEquation(equation, nStep, _Translator.Translate(eTranslatorKey), sSize);
        }

        /// <summary>
        /// Any negative step drops the number. Otherwise step n is shown as n + 1 with a period,
        /// matching AppendRule.
        /// </summary>
        private void AppendEquation(CEquation equation, int nStep, string sRule, string sSize = "h3") {
            HtmlNode p = _Document.CreateElement("p");
            _div.AppendChild(p);

            HtmlNode node = _Document.CreateElement(sSize);
            if(nStep < 0) {
                node.InnerHtml = sRule;
            } else {
                node.InnerHtml = (nStep + 1) + ". " + sRule;
            }

            p.AppendChild(node);
            AppendEquation(ref p, equation);

            // After the math, a left side that exists but has no root node adds a "No Solution"
            // heading to the same paragraph. A null left side adds nothing.
            if(equation.ExpressionLeft != null && equation.ExpressionLeft.RootNode == null) {
                HtmlNode result = _Document.CreateElement("h3");
                result.InnerHtml = "No Solution";
                p.AppendChild(result);
            }
        }

        public void AppendText(ETranslatorKey eKey) {
            AppendText(_Translator.Translate(eKey));
        }

        /// <summary>
        /// The suffix is joined directly to the translated text with no separator, so any spacing
        /// must be part of sRule.
        /// </summary>
        public void AppendText(ETranslatorKey eKey, string sRule) {
            AppendText(_Translator.Translate(eKey) + sRule);
        }

        public void AppendTextWithSize(ETranslatorKey eKey, string sSize) {
            AppendText(_Translator.Translate(eKey), sSize);
        }

        private void AppendText(string sText) {
            HtmlNode p = _Document.CreateElement("p");
            _div.AppendChild(p);

            HtmlNode node = _Document.CreateElement("h3");
            node.InnerHtml = sText;
            p.AppendChild(node);
        }

        public void AppendEquationNotification(CEquation equation, ETranslatorKey eKey, string sNotification) {
            AppendEquationNotification(equation, _Translator.Translate(eKey) + sNotification);
        }

        /// <summary>
        /// Works like the step overload but with no number: sRule is the heading text as given,
        /// followed by the equation and the same "No Solution" check.
        /// </summary>
        public void AppendEquationNotification(CEquation equation, string sRule) {
            HtmlNode p = _Document.CreateElement("p");
            _div.AppendChild(p);

            HtmlNode node = _Document.CreateElement("h3");
            node.InnerHtml = sRule;
            p.AppendChild(node);

            AppendEquation(ref p, equation);

            if(equation.ExpressionLeft != null && equation.ExpressionLeft.RootNode == null) {
                HtmlNode result = _Document.CreateElement("h3");
                result.InnerHtml = "No Solution";
                p.AppendChild(result);
            }
        }

        /// <summary>
        /// Errors use a bold element instead of a heading, so the h2 and h3 styles from the head
        /// don't apply to them.
        /// </summary>
        public void AppendError(ETranslatorKey eTranslatorKey) {
            HtmlNode p = _Document.CreateElement("p");
            _div.AppendChild(p);

            HtmlNode node = _Document.CreateElement("b");
            p.AppendChild(node);
            node.InnerHtml = _Translator.Translate(eTranslatorKey);
        }

        /// <summary>
        /// sSize names the element to create, so any tag name passed here becomes the wrapper of
        /// the text.
        /// </summary>
        public void AppendText(string sText, string sSize) {
            HtmlNode p = _Document.CreateElement("p");
            _div.AppendChild(p);

            HtmlNode node = _Document.CreateElement(sSize);
            node.InnerHtml = sText;
            p.AppendChild(node);
        }

        /// <summary>
        /// The rule goes directly into the div, not inside a paragraph.
        /// </summary>
        public void AppendThematicBreak() {
            HtmlNode node = _Document.CreateElement("hr");
            _div.AppendChild(node);
        }

        /// <summary>
        /// Adds a head with a script that loads MathJax to render the MathML in a browser, the page
        /// title, and a style block that sizes and colors h2 and h3. It appends to the document
        /// root, so it must come before CreateBody for the head to precede the body.
        /// </summary>
        public void CreateHead() {
            HtmlNode head = _Document.CreateElement("head");
            _Document.DocumentNode.AppendChild(head);
            
            HtmlNode mathJaxScript = _Document.CreateElement("script");
            mathJaxScript.SetAttributeValue("type", "text/javascript");
            mathJaxScript.SetAttributeValue("src", "http://cdn.mathjax.org/mathjax/latest/MathJax.js?config=TeX-AMS-MML_HTMLorMML");
            head.AppendChild(mathJaxScript);

            HtmlNode title = _Document.CreateElement("title");
            title.InnerHtml = "Dalrania Software Solutions Algebra Solver";
            head.AppendChild(title);

            HtmlNode style = _Document.CreateElement("style");
            style.InnerHtml = "h3 {font-size: 1.4em;font-weight: 400;font-variant: normal;color: #C39D35;} h2 {font-size: 1.3em;font-weight: 600;color: #C39D35;margin-bottom: 10px;-webkit-margin-before: 0.1em;}";
            head.AppendChild(style);
        }

        /// <summary>
        /// Keeps the body in a field so that a later CreateDiv nests the div inside it.
        /// </summary>
        public void CreateBody() {
            _Body = _Document.CreateElement("body");
            _Body.SetAttributeValue("bgcolor", "#eeeadf");
            _Document.DocumentNode.AppendChild(_Body);
        }

        /// <summary>
        /// Each call creates a new div and sends all later appends to it. Earlier divs stay in the
        /// document.
        /// </summary>
        public void CreateDiv() {
            _div = _Document.CreateElement("div");
            if(_Body != null) {
                _Body.AppendChild(_div);
                return;
            }
            
            _Document.DocumentNode.AppendChild(_div);
        }

        /// <summary>
        /// Returns the inner markup of the document root, which is the whole page in full-page
        /// mode. An uninitialized writer yields an empty string.
        /// </summary>
        public string GetHtml() {
            if(_Document == null || _Document.DocumentNode == null) {
                return "";
            }
                    
            return _Document.DocumentNode.InnerHtml;
        }

        /// <summary>
        /// Setup replaces any earlier document, so calling Initialize again starts an empty page.
        /// </summary>
        public void Initialize(bool bGenerateFullPage) {
            Setup();

            if(bGenerateFullPage) {
                CreateHead();
                CreateBody();
            }
            
            CreateDiv();
        }

        public void Setup() {
            _Document = new HtmlDocument();
            // Asks HtmlAgilityPack to repair improperly nested tags.
            _Document.OptionFixNestedTags = true;
        }

        /// <summary>
        /// Needs Setup first, because it writes the current document to the given path.
        /// </summary>
        public void SaveToHTML(string sFile) {
            _Document.Save(sFile);
        }
    }
}
