/*
 * Tests that loading smart-dimension configurations from an empty folder writes a default
 * configuration and returns choices. The choices start with a "-1" entry followed by the default.
 * A second load returns the same ID, so the default is created once and not written again.
 */
using System.IO;
using System.Linq;
using GarveDex.Revit.FramingExtensions4D.Classes.Dimensions.SmartDimensionsIntegration;
using GarveDex.Utilities.AppDomainUtils;
using Xunit;

namespace GarveDex.Tests.Framing.Assembly;

public class SmartDimensionsInAssembliesTests
{
    [Fact]
    public void AnEmptyFolderGetsTheDefaultConfigurationOnceAndTheChoicesStartWithNone()
    {
        var folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        // Points application data at a fresh folder, which is reset and deleted in finally.
        ConfigAppDomain.SetValue("ApplicationData_ProductH40", folder);
        try
        {
            var choices = SmartDimensionsInSmartAssembliesConfigurationRepository.LoadAvailableConfigurations(out var configurations);
            // The first choice's id is "-1", ahead of the only configuration.
            Assert.Equal(new[] { "-1", configurations.Single().ID.ToString() }, choices.Select(c => c.Id.ToString()));
            Assert.Equal("Default Configuration", choices[1].Value.ConfigurationName);
            // The default configuration comes with rules already filled in.
            Assert.NotEmpty(configurations[0].Rules);

            SmartDimensionsInSmartAssembliesConfigurationRepository.LoadAvailableConfigurations(out var again);
            Assert.Equal(configurations[0].ID, again.Single().ID);
        }
        finally
        {
            ConfigAppDomain.SetValue("ApplicationData_ProductH40", null);
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);
        }
    }
}
