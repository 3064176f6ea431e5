/*
 * Checks that joined opening configurations written as XML files into a framing configuration's
 * folder are read back by the repository. A later read without the refresh flag still returns the
 * earlier list even after a new file appears. The application data root points at a fresh
 * temporary folder for the whole test and is reset and deleted afterwards.
 */
using System.IO;
using System.Linq;
using Autodesk.Revit.DB.Structure;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel;
using GarveDex.Utilities.AppDomainUtils;
using Xunit;

namespace GarveDex.Tests.Framing.Data;

public class JoinedOpeningConfigRepositoryTests
{
    [Fact]
    public void JoinedOpeningConfigurationsSavedInTheFramingConfigurationAreLoadedAndKeptUntilRefreshed()
    {
        var folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        // The repository resolves its folders under this application data value, so setting it
        // keeps every file in the temporary folder.
        ConfigAppDomain.SetValue("ApplicationData_ProductH40", folder);
        try
        {
            var confData = new FrameConfigurationData("g", "Joined " + Path.GetRandomFileName(), ConfigurationType.Wood, BearingType.NonBearing, WallOpeningType.Window);
            var path = JoinedOpeningConfig.GetPath(confData, true);
            var shared = new JoinedOpeningConfig { ConfigurationName = "Shared king" };
            ApplicationData.SerializeXmlWithPath(shared, Path.Combine(path, "Shared king.xml"));

            var loaded = JoinedOpeningConfigRepository<JoinedOpeningConfig>.GetAllJoinConfigsFull(confData, StructuralMaterialType.Wood, new BeamTypesCahce(), true);
            // The loaded configuration keeps the GUID it was saved with.
            Assert.Equal((shared.GUID, "Shared king"), (loaded.Single().GUID, loaded.Single().ConfigurationName));

            ApplicationData.SerializeXmlWithPath(new JoinedOpeningConfig { ConfigurationName = "Post" }, Path.Combine(path, "Post.xml"));
            // Without the trailing true the earlier result comes back, so the new Post file is not
            // seen yet.
            Assert.Single(JoinedOpeningConfigRepository<JoinedOpeningConfig>.GetAllJoinConfigsFull(confData, StructuralMaterialType.Wood, new BeamTypesCahce()));
            // Passing true rereads the folder and both files appear; names are sorted so the
            // comparison does not depend on file order.
            Assert.Equal(new[] { "Post", "Shared king" },
                JoinedOpeningConfigRepository<JoinedOpeningConfig>.GetAllJoinConfigsFull(confData, StructuralMaterialType.Wood, new BeamTypesCahce(), true)
                    .Select(x => x.ConfigurationName).OrderBy(x => x));
        }
        finally
        {
            // Cleared even when an assertion fails, so the value does not carry over into other
            // tests.
            ConfigAppDomain.SetValue("ApplicationData_ProductH40", null);
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);
        }
    }
}
