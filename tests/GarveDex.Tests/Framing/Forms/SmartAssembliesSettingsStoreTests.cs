/*
 * Checks that dimensioning configurations are saved as XML files in the dimensioning config
 * folder, listed and loaded again by AssemblyWorkshopConfigRepository, and copied apart.
 * ApplicationData_ProductH40 points at a fresh temporary folder so the repository sees only what
 * the test saves; the finally block clears the setting and deletes the folder.
 */
using System.IO;
using GarveDex.Revit.FramingExtensions4D;
using GarveDex.Revit.FramingExtensions4D.Classes.XmlConfigurations;
using GarveDex.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig;
using GarveDex.Utilities.AppDomainUtils;
using Xunit;

namespace GarveDex.Tests.Framing.Forms;

public class SmartAssembliesSettingsStoreTests
{
    [Fact]
    public void ADimensioningConfigurationSavedUnderItsNameOrAGivenOneIsFoundByTheRepositoryAndCopiedApart()
    {
        var folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        ConfigAppDomain.SetValue("ApplicationData_ProductH40", folder);
        try
        {
            var walls = new SmartAssembliesSettingsVM { ConfigurationName = "Walls" };
            Assert.True(walls.Persist());
            // Persist with a name saves the file as "Floors copy.xml", while the listing below
            // still shows the configuration's own name "Floors".
            Assert.True(new SmartAssembliesSettingsVM { ConfigurationName = "Floors" }.Persist("Floors copy"));
            Assert.True(File.Exists(Path.Combine(GLOBAL_PARAMETERS.GetDimensioningConfigPath(), "Floors copy.xml")));

            var repository = AssemblyWorkshopConfigRepository.GetRepository();
            Assert.Equal(new[] { "Floors", "Walls" }, repository.GetConfigBaseInfo().ConvertAll(c => c.ConfigurationName));
            var loaded = repository.GetConfiguration("Walls");
            Assert.Equal(walls.GUID, loaded.GUID);

            // GetCopy keeps the GUID but is a separate object: renaming the copy leaves the loaded
            // configuration named "Walls".
            var copy = loaded.GetCopy();
            copy.ConfigurationName = "Walls 2";
            Assert.Equal((walls.GUID, "Walls"), (copy.GUID, loaded.ConfigurationName));
        }
        finally
        {
            ConfigAppDomain.SetValue("ApplicationData_ProductH40", null);
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);
        }
    }
}
