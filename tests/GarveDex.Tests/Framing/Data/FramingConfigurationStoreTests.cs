using System.IO;
using System.Linq;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;
using GarveDex.Revit.FramingExtensions4D.Classes.XmlConfigurations;
using GarveDex.Utilities.AppDomainUtils;
using Xunit;

namespace GarveDex.Tests.Framing.Data;

public class FramingConfigurationStoreTests
{
    [Fact]
    public void AFramingConfigurationSavedUnderANameIsLoadedBackFromTheFolderUntilDeleted()
    {
        var folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        ConfigAppDomain.SetValue("ApplicationData_ProductH40", folder);
        try
        {
            var config = new FrameConfigurationInfo();
            config.DefaultCommonFramingSettings.ConfigType = ConfigurationType.Wood;
            config.DefaultCommonFramingSettings.TypeName = "45x145";
            var path = ConfigurationRepositoryPathUtils.GetPathToFramingConfigurations();

            Assert.False(config.Persist());
            Assert.True(config.Persist("Exterior"));

            var loaded = new SequentalFileLoader(path).Provide().Single().Item;
            Assert.Equal(("Exterior", config.GUID, ConfigurationType.Wood, "45x145"),
                (loaded.ConfigurationName, loaded.GUID, loaded.DefaultCommonFramingSettings.ConfigType, loaded.DefaultCommonFramingSettings.TypeName));
            Assert.True(Directory.Exists(Path.Combine(path, "Exterior")));

            loaded.DeleteFile();
            Assert.Empty(new SequentalFileLoader(path).Provide());
        }
        finally
        {
            ConfigAppDomain.SetValue("ApplicationData_ProductH40", null);
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);
        }
    }
}
