/*
 * Turns a chapter name and problem name, or an EProblemType value, into a CEquation from the
 * matching problem generator at the chosen difficulty. The constructor fills a catalogue of
 * CProblemType entries. The string overload of CreateProblem finds an entry in that catalogue and
 * passes its enum value to the enum overload, whose switch calls the generator. GetChapters and
 * GetProblemTypes read the same catalogue, so the names they return are ones the string overload
 * can find. GetDifficultyLevels lists the EDifficulty member names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalrania.MathSolver;
using Dalrania.MathSolver.Nodes;
using Dalrania.Algebra1.ProblemGenerators.Fundamentals;
using Dalrania.Algebra1.ProblemGenerators.Equations;

namespace Dalrania.Algebra1.ProblemGenerators
{
    /// <summary>
    /// One catalogue entry linking a chapter and a problem name to an enum value. The string
    /// overload of CreateProblem matches Chapter and Name by exact, case-sensitive string equality.
    /// </summary>
    public class CProblemType
    {
        public string Chapter;
        public string Name;
        public EProblemType ProblemType;
    }

    public class CProblemFactory
    {
        /// <summary>
        /// Each generator instance lives as long as the factory, so repeated CreateProblem calls
        /// reuse it and its Random instead of building new ones.
        /// </summary>
        private CNegativeNumbersProblemGenerator negativeNumbers = new CNegativeNumbersProblemGenerator();
        private CDivisionProblemGenerator divisionProblemGenerator = new CDivisionProblemGenerator();
        private CMultiplicationProblemGenerator multiplicationProblemGenerator = new CMultiplicationProblemGenerator();
        private CDistributivePropertyProblemGenerator distributivePropertyProblemGenerator = new CDistributivePropertyProblemGenerator();
        private COrderOfOperationsProblemGenerator orderOfOperationsProblemGenerator = new COrderOfOperationsProblemGenerator();
        private CMultipleSignsProblemGenerator multipleSignsProblemGenerator = new CMultipleSignsProblemGenerator();
        private CCombiningLikeTermsProblemGenerator combiningLikeTermsProblemGenerator = new CCombiningLikeTermsProblemGenerator();

        private CAdditionAndSubtractionEquations additionAndSubtractionEquations = new CAdditionAndSubtractionEquations();
        private CMulitplicationAndDivisionEquations multiplicationAndDivisionEquations = new CMulitplicationAndDivisionEquations();
        private CDistributivePropertyEquations distributivePropertyEquations = new CDistributivePropertyEquations();
        private CAbsoluteValueEquations absValueEquations = new CAbsoluteValueEquations();
        private CRadicalEquations radicalEquations = new CRadicalEquations();

        /// <summary>
        /// Filled once by the constructor. GetProblemTypes returns names in registration order,
        /// because its Where keeps source order.
        /// </summary>
        private List<CProblemType> ProblemTypes = new List<CProblemType>();

        public CProblemFactory()
        {
            RegisterProblemTypes();
        }

        public CEquation CreateProblem( string sChapter, string sProblemType, EDifficulty eDifficulty )
        {
            // When no entry matches both strings, FirstOrDefault yields default(EProblemType), the
            // enum's zero value. That value is still passed on to the enum overload rather than
            // rejected here.
            var p = (from a in ProblemTypes where a.Chapter == sChapter && a.Name == sProblemType select a.ProblemType).FirstOrDefault();

            return CreateProblem(p, eDifficulty);
        }

        /// <summary>
        /// The result comes from two lookups: this switch picks the generator, then
        /// CProblemGenerator.Generate picks its easy, medium or hard method. A type missing from
        /// the switch and a difficulty other than EASY, MEDIUM or HARD both give null.
        /// </summary>
        public CEquation CreateProblem( EProblemType eProblemType, EDifficulty eDifficulty )
        {
            switch ( eProblemType )
            {
                case EProblemType.FUNDAMENTALS_NEGATIVE_NUMBERS:
                    return negativeNumbers.Generate(eDifficulty);
                case EProblemType.FUNDAMENTALS_MULTIPLICATION:
                    return multiplicationProblemGenerator.Generate(eDifficulty);
                case EProblemType.FUNDAMENTALS_DIVISION:
                    return divisionProblemGenerator.Generate(eDifficulty);
                // FUNDAMENTALS_MULTIPLE_SIGNS has no catalogue entry in RegisterProblemTypes, so
                // only callers of this enum overload can reach it.
                case EProblemType.FUNDAMENTALS_MULTIPLE_SIGNS:
                    return multipleSignsProblemGenerator.Generate(eDifficulty);              
                case EProblemType.FUNDAMENTALS_DISTRIBUTIVE_PROPERTY:
                    return distributivePropertyProblemGenerator.Generate(eDifficulty);
                case EProblemType.FUNDAMENTALS_ORDER_OF_OPERATIONS:
                    return orderOfOperationsProblemGenerator.Generate(eDifficulty);
                case EProblemType.FUNDAMENTALS_COMBINING_LIKE_TERMS:
                    return combiningLikeTermsProblemGenerator.Generate(eDifficulty);
                    

                case EProblemType.EQUATIONS_ADDITION_AND_SUBTRACTION:
                    return additionAndSubtractionEquations.Generate( eDifficulty );
                case EProblemType.EQUATIONS_MULTIPLICATION_AND_DIVISION:
                    return multiplicationAndDivisionEquations.Generate(eDifficulty);
                case EProblemType.EQUATIONS_DISTRIBUTIVE_PROPERTY:
                    return distributivePropertyEquations.Generate(eDifficulty);
                case EProblemType.EQUATIONS_ABSOLUTE_VALUE:
                    return absValueEquations.Generate(eDifficulty);
                case EProblemType.EQUATIONS_RADICALS:
                    return radicalEquations.Generate(eDifficulty);

                // Any value without a case returns null instead of throwing, so callers must check
                // the result.
                default:
                    return null;
            }
        }

        /// <summary>
        /// Registers eleven entries: six under Fundamentals and five under Equations. Each block
        /// scopes its own p, so every entry is a separate object. A new problem type needs both an
        /// entry here and a case in the enum overload's switch. Without the entry its name is
        /// missing from GetProblemTypes; without the case the lookup produces null.
        /// </summary>
        private void RegisterProblemTypes()
        {
            { 
                CProblemType p = new CProblemType();
                p.Chapter = "Fundamentals";
                p.Name = "Adding Negative Numbers";
                p.ProblemType = EProblemType.FUNDAMENTALS_NEGATIVE_NUMBERS;

                ProblemTypes.Add(p);
            }
            {
                CProblemType p = new CProblemType();
                p.Chapter = "Fundamentals";
                p.Name = "Multiplication";
                p.ProblemType = EProblemType.FUNDAMENTALS_MULTIPLICATION;

                ProblemTypes.Add(p);
            }
            {
                CProblemType p = new CProblemType();
                p.Chapter = "Fundamentals";
                p.Name = "Division";
                p.ProblemType = EProblemType.FUNDAMENTALS_DIVISION;

                ProblemTypes.Add(p);
            }
            {
                CProblemType p = new CProblemType();
                p.Chapter = "Fundamentals";
                p.Name = "Distributive Property";
                p.ProblemType = EProblemType.FUNDAMENTALS_DISTRIBUTIVE_PROPERTY;

                ProblemTypes.Add(p);
            }
            {
                CProblemType p = new CProblemType();
                p.Chapter = "Fundamentals";
                p.Name = "Order of Operations";
                p.ProblemType = EProblemType.FUNDAMENTALS_ORDER_OF_OPERATIONS;

                ProblemTypes.Add(p);
            }
            {
                CProblemType p = new CProblemType();
                p.Chapter = "Fundamentals";
                p.Name = "Combining Like Terms";
                p.ProblemType = EProblemType.FUNDAMENTALS_COMBINING_LIKE_TERMS;

                ProblemTypes.Add(p);
            }
            {
                CProblemType p = new CProblemType();
                // Names must be unique within a chapter, because the lookup takes only the first
                // match.
                p.Chapter = "Equations";
                p.Name = "Adding and Subtracting Equations";
                p.ProblemType = EProblemType.EQUATIONS_ADDITION_AND_SUBTRACTION;

                ProblemTypes.Add(p);
            }
            {
                CProblemType p = new CProblemType();
                p.Chapter = "Equations";
                p.Name = "Multiplication and Division Equations";
                p.ProblemType = EProblemType.EQUATIONS_MULTIPLICATION_AND_DIVISION;

                ProblemTypes.Add(p);
            }
            {
                CProblemType p = new CProblemType();
                p.Chapter = "Equations";
                p.Name = "Distributive Property Equations";
                p.ProblemType = EProblemType.EQUATIONS_DISTRIBUTIVE_PROPERTY;

                ProblemTypes.Add(p);
            }
            {
                CProblemType p = new CProblemType();
                p.Chapter = "Equations";
                p.Name = "Absolute Value Equations";
                p.ProblemType = EProblemType.EQUATIONS_ABSOLUTE_VALUE;

                ProblemTypes.Add(p);
            }
            {
                CProblemType p = new CProblemType();
                p.Chapter = "Equations";
                p.Name = "Radical Equations";
                p.ProblemType = EProblemType.EQUATIONS_RADICALS;

                ProblemTypes.Add(p);
            }
        }

        /// <summary>
        /// Distinct removes the repeated chapter strings, so the eleven entries collapse to
        /// Fundamentals and Equations.
        /// </summary>
        public List<string> GetChapters()
        {
            return (from a in ProblemTypes select a.Chapter).Distinct().ToList();
        }

        /// <summary>
        /// An unknown chapter gives an empty list, not null.
        /// </summary>
        public List<string> GetProblemTypes( string sChapter )
        {
            return (from a in ProblemTypes where a.Chapter == sChapter select a.Name).ToList();
        }



        public List<string> GetDifficultyLevels( )
        {
            List<string> ret = new List<string>();

            // Enum.GetValues returns the members sorted by underlying value, and ToString gives
            // each member's name, such as EASY. Callers therefore get names, not numbers.
            foreach ( EDifficulty difficulty in Enum.GetValues(typeof(EDifficulty)) )
            {
                ret.Add( difficulty.ToString() );
            }

            return ret;
        }
    }
}
