/*
 * Checks the tolerance-based comparisons of DoubleUtilities and its zero and angle checks.
 */
using System;
using GarveDex.Utilities;
using GarveDex.Utilities.Extensions;
using Xunit;

namespace GarveDex.Tests.Utilities;

public class DoubleUtilitiesTests
{
    [Fact]
    public void ValuesWithinTheToleranceCountAsEqualAndNotAsMoreOrLess()
    {
        // A tenth of the tolerance above 1 lies inside it, so the value is equal to 1 and not more
        // than 1. 1.001 lies outside it.
        double nearlyOne = 1 + DoubleUtilities.Tolerance / 10;
        Assert.True(nearlyOne.IsDoublesEqual(1));
        Assert.True(nearlyOne.IsDoubleEqual(1));
        Assert.False(nearlyOne.IsMoreAndNotEqual(1));
        Assert.True(nearlyOne.IsLesOrEqual(1));
        Assert.False(DoubleUtilities.IsLessAndNotEqual(1, nearlyOne));
        Assert.True(DoubleUtilities.AreNotEqual(1, 1.001));
        Assert.True(1.001.IsMoreThenZero());
    }

    [Fact]
    public void ZeroChecksRejectNaNAndTinyTrigonometricRests()
    {
        Assert.False(double.NaN.IsValidAndNonZero());
        // 1e-9 counts as zero. SafeSin(π) gives exactly 0, where Math.Sin leaves about 1.2e-16.
        Assert.False(1e-9.IsValidAndNonZero());
        Assert.Equal(0, DoubleUtilities.SafeSin(Math.PI));
        Assert.True(DoubleUtilities.Is0Or180Or360Angle(2 * Math.PI));
        Assert.False(DoubleUtilities.Is0Or180Or360Angle(Math.PI / 2));
    }
}
