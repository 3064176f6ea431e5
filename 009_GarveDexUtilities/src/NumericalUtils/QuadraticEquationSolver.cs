/*
 * Returns the plus-sign root (-b + √(b²-4ac)) / 2a of ax²+bx+c = 0, which is NaN for a negative
 * discriminant.
 */
using System;

namespace GarveDex.Utilities.NumericalUtils
{
    public static class QuadraticEquationSolver
    {
        public static double Solve(double a, double b, double c)
        {
            return ((-(b) + Math.Sqrt((b) * (b) - 4 * (a) * (c))) / (2 * (a)));
        }
    }
}
