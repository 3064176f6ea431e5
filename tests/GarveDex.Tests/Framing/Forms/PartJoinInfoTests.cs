/*
 * Checks that RecalculateJoinInfo turns the part end that meets a T-connected wall into a T join
 * whose Wall1 is that wall, while the start keeps its L join with the corner wall.
 */
using Autodesk.Revit.DB;
using GarveDex.Revit.FramingExtensions4D.Forms.PartConfiguration.Model;
using GarveDex.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using Xunit;

namespace GarveDex.Tests.Framing.Forms;

public class PartJoinInfoTests
{
    [Fact]
    public void APartEndAtATConnectedWallTakesTheTJoinAndTheOtherEndKeepsTheWallsJoin()
    {
        var doc = new Document();
        var corner = doc.Add(new Wall());
        var abutting = doc.Add(new Wall());
        // The end starts as an F join with no Wall1; PartEndConnectedTWall is what turns it into a
        // T join on both WallJoinType and Wall0JoinType.
        var info = new PartJoinInfo
        {
            PartEndConnectedTWall = abutting,
            StartJoinInfo = new WallJoinInfo { Wall1 = corner, WallJoinType = WallJoinType.L, Wall0JoinType = WallJoinType.L },
            EndJoinInfo = new WallJoinInfo { WallJoinType = WallJoinType.F, Wall0JoinType = WallJoinType.F }
        };

        info.RecalculateJoinInfo();

        Assert.Equal(WallJoinType.L, info.StartJoinInfo.WallJoinType);
        Assert.Same(corner, info.StartJoinInfo.Wall1);
        Assert.Equal(WallJoinType.T, info.EndJoinInfo.WallJoinType);
        Assert.Equal(WallJoinType.T, info.EndJoinInfo.Wall0JoinType);
        Assert.Same(abutting, info.EndJoinInfo.Wall1);
    }
}
