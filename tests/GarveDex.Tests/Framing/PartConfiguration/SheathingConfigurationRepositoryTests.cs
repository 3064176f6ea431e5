using System.IO;
using System.Linq;
using GarveDex.Revit.FramingExtensions4D.Forms.PartConfiguration.VM;
using GarveDex.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.PartConfiguration;
using GarveDex.Utilities.AppDomainUtils;
using Xunit;

namespace GarveDex.Tests.Framing.PartConfiguration;

public class SheathingConfigurationRepositoryTests
{
    [Fact]
    public void ADefaultConfigurationIsSavedWhereNoneIsAndAPersistedOneIsFoundAgain()
    {
        var folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        ConfigAppDomain.SetValue("ApplicationData_ProductH40", folder);
        try
        {
            var names = PartOrSheathingConfigurationVmRepository<SheathingConfigurationVM>.GetRepository()
                .GetConfigBaseInfo(false).Select(x => x.ConfigurationName);
            Assert.Equal(new[] { "Default Configuration" }, names);

            Assert.True(new SheathingConfigurationVM { ConfigurationName = "OSB 12" }.Persist());

            var found = PartOrSheathingConfigurationVmRepository<SheathingConfigurationVM>.GetRepository()
                .GetConfigBaseInfo(false).Select(x => x.ConfigurationName).OrderBy(x => x);
            Assert.Equal(new[] { "Default Configuration", "OSB 12" }, found);
        }
        finally
        {
            ConfigAppDomain.SetValue("ApplicationData_ProductH40", null);
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);
        }
    }
}
