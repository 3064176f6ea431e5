/*
 * For x² - x - 6 = 0, whose roots are 3 and -2, the solver must return the positive root, 3.
 */
using GarveDex.Utilities.NumericalUtils;
using Xunit;

namespace GarveDex.Tests;

public class NumericalUtilsTests
{
    [Fact]
    public void QuadraticSolverGivesThePositiveRoot()
    {
        Assert.Equal(3.0, QuadraticEquationSolver.Solve(1, -1, -6), 9);
    }
}
