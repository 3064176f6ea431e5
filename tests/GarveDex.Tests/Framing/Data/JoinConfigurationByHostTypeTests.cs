/*
 * Checks how an L connection configuration chooses per-wall settings. It holds one default entry
 * and entries tied to selected wall types. PickConfig resolves a wall to the entry whose selected
 * types match the wall's type and falls back to the default. GetAllConfigurations returns each
 * entry's configuration in list order.
 */
using Ac.Revit.Framing4D.UI.ViewModels;
using Autodesk.Revit.DB;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.L;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.T;
using Xunit;

namespace GarveDex.Tests.Framing.Data;

public class JoinConfigurationByHostTypeTests
{
    [Fact]
    public void AFrameEndTakesTheConfigurationOfTheConnectingWallsTypeElseTheDefault()
    {
        var doc = new Document();
        var brick = doc.Add(new WallType { Name = "Brick 300", FamilyName = "Basic Wall", UniqueId = "brick" });
        var stud = doc.Add(new WallType { Name = "Stud 150", FamilyName = "Basic Wall", UniqueId = "stud" });
        var brickWall = doc.Add(new Wall());
        brickWall.SetTypeId(brick.Id);
        var studWall = doc.Add(new Wall());
        studWall.SetTypeId(stud.Id);
        var forBrick = new RotatableConnectionBase { FrameHostEndOffset = 1 };
        var byDefault = new RotatableConnectionBase { FrameHostEndOffset = 2 };
        // This selected type carries Guid "other", not the brick type's UniqueId "brick", yet the
        // brick wall still picks its entry below, so a match on family name and type name is
        // enough.
        var fromOtherProject = new HostObjAttributesInfoExtended { Guid = "other", FamilyName = "Basic Wall", TypeName = "Brick 300" };
        var config = new LConnectionConfiguration
        {
            ConfigsByWallType =
            [
                new ConnectionConfigAndSelectedWallTypes { Configuration = byDefault, IsDefault = true },
                new ConnectionConfigAndSelectedWallTypes { Configuration = forBrick, SelectedTypes = new WallTypeSelectedItems { SelectedItems = [fromOtherProject] } },
            ]
        };

        Assert.Same(forBrick, config.PickConfig(brickWall));
        Assert.Same(byDefault, config.PickConfig(studWall));
        // A null wall has no type to match and takes the default.
        Assert.Same(byDefault, config.PickConfig(null));
        Assert.Equal(new[] { byDefault, forBrick }, config.GetAllConfigurations());
        // With no entries there is no default either, so nothing is picked.
        Assert.Null(new LConnectionConfiguration().PickConfig(brickWall));
    }
}
