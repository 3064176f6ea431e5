using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using Xunit;

namespace GarveDex.Tests.Framing.Data;

/// <summary>
/// Tests ConvertToXml: a frame's settings come out as a configuration named by the frame's
/// InitialConfigurationName. Values are equal, but the vertical studs info is a different object,
/// so changing the configuration leaves the frame untouched.
/// </summary>
public class FrameSettingsAsConfigurationTests
{
    [Fact]
    public void AFramesSettingsBecomeACopyAsAConfigurationNamedAfterTheOneItWasFramedWith()
    {
        var settings = new DefaultFrameInfo();
        settings.DefaultVerticalStudsInfo.TypeName = "45x145";
        var frame = new TotalFrame { DefaultFrameInfo = settings, CommonWallFrameInfo = new CommonWallFrameInfo { InitialConfigurationName = "Outer walls" } };

        var configuration = TotalWallFrameToDefaultFrameInfoUtils.ConvertToXml(frame);

        Assert.Equal("Outer walls", configuration.ConfigurationName);
        Assert.Equal("45x145", configuration.DefaultVerticalStudsInfo.TypeName);
        Assert.NotSame(settings.DefaultVerticalStudsInfo, configuration.DefaultVerticalStudsInfo);
    }
}
