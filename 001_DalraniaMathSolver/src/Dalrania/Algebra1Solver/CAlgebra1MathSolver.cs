using System;
using Dalrania.MathSolver;

/// <summary>
/// Math can actually consist of many different courses/phases
/// of math such as:
/// 
/// Algebra 2, Algebra 3, Geometry, Calculus, etc...
/// 
/// This class is responsible for registering all the rules and visitors
/// that make up Algebra 1 math.
/// 
/// </summary>
namespace Dalrania.Algebra1Solver
{
    /// <summary>
    /// Registers the Algebra 1 rules and visitors on top of the base solver; the course is chosen
    /// by the config passed in, not by this class.
    /// </summary>
    public class CAlgebra1MathSolver : CMathSolver
    {
        /// <summary>
        /// Default settings for Algebra 1: answers shown to five decimal places, and symbolic
        /// constants and multi-letter variables are not handled.
        /// </summary>
        public static readonly SMathConfig algebra1Config = new SMathConfig
        {
            Course = ECourseFlags.ALGEBRA1,
            UseCompleteMathML = true,
            ConvertImproperFractionsToProperFractions = true,
            ConvertFractionsToDecimals = true,
            NumDecimalPlaces = 5,
            UseNegativeSquareRoot = true,
            HandleSymbolicConstants = false,
            HandleMultipleCharVariables = false,
            ColorStepChanges = true
        };

        public CAlgebra1MathSolver(SMathConfig config) : base(config)
        {
            // register the algebra 1 rules and visitors
            CAlgebra1Registry.RegisterCourseRules();
            // Registration runs on every construction, so building a second solver registers every
            // rule and visitor again.
            CAlgebra1Registry.RegisterCourseVisitors();
        }
    }
}
