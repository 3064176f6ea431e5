/*
 * Checks that Localization.GetString returns a key that no resource holds with a leading dollar
 * sign, or returns the default it is given.
 */
using Ac.Mui;
using Xunit;

namespace GarveDex.Tests.Start;

[Collection("Start")]
public class LocalizationTests
{
    [Fact]
    public void KeyNoResourceHoldsComesBackMarkedOrAsTheDefault()
    {
        Assert.Equal("$noSuchKey", Localization.GetString("noSuchKey"));
        Assert.Equal("Frame Floor", Localization.GetString("noSuchKey", "Frame Floor"));
        Assert.Equal("$noSuchKey", Localization.GetString(typeof(Localization).Assembly, "noSuchKey", null, "de", false, false));
    }
}
