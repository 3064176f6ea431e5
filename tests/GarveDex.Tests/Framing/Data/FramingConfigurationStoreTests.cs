using System.IO;
using System.Linq;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;
using GarveDex.Revit.FramingExtensions4D.Classes.XmlConfigurations;
using GarveDex.Utilities.AppDomainUtils;
using Xunit;

namespace GarveDex.Tests.Framing.Data;

/// <summary>
/// Tests file storage of framing configurations. Each test points application data at a fresh temp
/// folder and resets and deletes it in finally. Opening configurations are saved and read back by
/// name. Framing configurations are persisted under a name and loaded by SequentalFileLoader until
/// deleted. The cached WallPlusConfigRepository is dropped after a save or delete, so the next
/// fetch reads the folder anew.
/// </summary>
public class FramingConfigurationStoreTests
{
    [Fact]
    public void AnOpeningConfigurationIsSavedInItsFramingConfigurationsFolderAndReadBackByName()
    {
        var folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        ConfigAppDomain.SetValue("ApplicationData_ProductH40", folder);
        try
        {
            // Ties the opening to a configuration GUID, name, material, bearing and opening type
            // that together pick its folder.
            var confData = new FrameConfigurationData("g", "Exterior", ConfigurationType.Wood, BearingType.NonBearing, WallOpeningType.Door);
            var opening = new FrameInfoOpeningConfig { OpeningType = WallOpeningType.Door };

            // Persist reports success as a bool.
            Assert.True(opening.Persist(confData, "Door 900"));

            Assert.True(File.Exists(opening.GetFullPath(confData)));
            // Reads back by the name it was saved under.
            var loaded = FrameInfoOpeningConfig.Get(confData, "Door 900", ignoreBackup: false);
            Assert.Equal((opening.GUID, WallOpeningType.Door), (loaded.GUID, loaded.OpeningType));
            // A name that was never saved gives null.
            Assert.Null(FrameInfoOpeningConfig.Get(confData, "Window", ignoreBackup: false));
            // The joined-opening path begins with the opening configuration path, so joined
            // configurations live beneath it.
            Assert.StartsWith(FrameInfoOpeningConfig.GetPath(confData), JoinedOpeningConfig.GetPath(confData, true));
        }
        finally
        {
            ConfigAppDomain.SetValue("ApplicationData_ProductH40", null);
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);
        }
    }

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
            config.DefaultVerticalStudsInfo.StudSpacingType = SpacingType.Both;
            config.DefaultVerticalStudsInfo.Spacing = 0.6;
            config.DefaultWallOffsetsInfo.Offsets.TopOffset = 0.1;
            config.DefaultWallOffsetsInfo.Offsets.TopOffsetIsNotOnFramePlane = true;
            var path = ConfigurationRepositoryPathUtils.GetPathToFramingConfigurations();

            // A configuration that has not been given a name is not saved. Giving "Exterior" saves
            // it.
            Assert.False(config.Persist());
            Assert.True(config.Persist("Exterior"));

            // Exactly one file is found in the framing configurations folder.
            var loaded = new SequentalFileLoader(path).Provide().Single().Item;
            Assert.Equal(("Exterior", config.GUID, ConfigurationType.Wood, "45x145"),
                (loaded.ConfigurationName, loaded.GUID, loaded.DefaultCommonFramingSettings.ConfigType, loaded.DefaultCommonFramingSettings.TypeName));
            Assert.Equal((SpacingType.Both, 0.6, 0.1, true),
                (loaded.DefaultVerticalStudsInfo.StudSpacingType, loaded.DefaultVerticalStudsInfo.Spacing,
                    loaded.DefaultWallOffsetsInfo.Offsets.TopOffset, loaded.DefaultWallOffsetsInfo.Offsets.TopOffsetIsNotOnFramePlane));
            // The top plate block is not null after loading, even though the test never set it.
            Assert.NotNull(loaded.TopPlateSettings.Block);
            // Saving under a name creates a subfolder of that name.
            Assert.True(Directory.Exists(Path.Combine(path, "Exterior")));

            // DeleteFile removes the stored configuration, so the loader then finds nothing.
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

    [Fact]
    public void TheCachedRepositoryIsReadAnewAfterAConfigurationIsSavedUnderANameOrDeleted()
    {
        var folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        ConfigAppDomain.SetValue("ApplicationData_ProductH40", folder);
        try
        {
            var config = new FrameConfigurationInfo();
            config.DefaultCommonFramingSettings.ConfigType = ConfigurationType.Wood;

            // A fresh folder yields no configurations.
            Assert.Empty(WallPlusConfigRepository.GetConfigurationsRepository().GetConfigBaseInfo());
            Assert.True(WallPlusConfigRepository.GetConfigurationsRepository().TryPersist(config, "Exterior"));

            // After TryPersist the cache holds no repository, so the next fetch must build one.
            Assert.Null(WallPlusConfigRepository.GetCachedConfigurationsRepository(false));
            // The rebuilt repository reads the folder and finds "Exterior" with the saved GUID and
            // type.
            var repository = WallPlusConfigRepository.GetConfigurationsRepository();
            Assert.Equal(config.GUID, repository.GetConfiguration("Exterior").GUID);
            Assert.Equal(("Exterior", ConfigurationType.Wood), repository.GetConfigBaseInfo().Select(x => (x.Name, x.Ct)).Single());

            // Deleting also drops the cached repository, so the next fetch no longer finds
            // "Exterior".
            repository.Delete(repository.GetConfiguration("Exterior"));
            Assert.Null(WallPlusConfigRepository.GetCachedConfigurationsRepository(false));
            Assert.Null(WallPlusConfigRepository.GetConfigurationsRepository().GetConfiguration("Exterior"));
        }
        finally
        {
            ConfigAppDomain.SetValue("ApplicationData_ProductH40", null);
            // GlobalCache is shared, so the repository built over this deleted folder is removed
            // to keep later tests from using it.
            Revit.FramingExtensions4D.Classes.Cache.GlobalCache.CacheManager.Remove<WallPlusConfigRepository>();
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);
        }
    }
}
