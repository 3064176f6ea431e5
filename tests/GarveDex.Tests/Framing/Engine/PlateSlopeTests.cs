/*
 * Checks when top and bottom plates are rotated by slope. By default the row settings decide: the
 * bottom row is set not to rotate and the top row rotates. Once the frame frames layers by the
 * current layer profile and rotates plates by the host face, the segment's face decides instead.
 * The segment on the tilted plane then rotates and the one on the flat plane does not, whatever
 * its row says.
 */
using Autodesk.Revit.DB;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Services.Miter;
using Xunit;

namespace GarveDex.Tests.Framing.Engine;

public class PlateSlopeTests
{
    [Fact]
    public void PlatesTurnWithTheirSegmentsFaceWhereTheFrameRotatesPlatesByTheHostFaceElseAsTheirRowSays()
    {
        var frame = new TotalFrame { DefaultFrameInfo = new DefaultFrameInfo(), CommonWallFrameInfo = new CommonWallFrameInfo() };
        frame.DefaultFrameInfo.BottomPlateSettings.Settings.DoNotRotateBySlope = true;
        // The bottom segment's face plane uses the tilted direction (0, 0.6, 0.8); the top one
        // uses BasisY.
        var sloped = new BottomProfileSegment { CurveFacePlane = new EndLengthen(new XYZ(0, 0.6, 0.8), XYZ.Zero) };
        var flat = new TopProfileSegment { CurveFacePlane = new EndLengthen(XYZ.BasisY, XYZ.Zero) };

        Assert.False(frame.IsBottomRotateBySlope(sloped));
        Assert.True(frame.IsTopRotateBySlope(flat));

        frame.CommonWallFrameInfo.ToolsSettings.FrameLayersByCurrentLayerProfile = true;
        frame.CommonWallFrameInfo.ToolsSettings.RotatePlateByHostFace = TopBottomPlateOnFacePlaneRotation.RotateByHostFace;

        Assert.True(frame.IsBottomRotateBySlope(sloped));
        Assert.False(frame.IsTopRotateBySlope(flat));
        // A TotalFrame built without settings reports configuration type NONE.
        Assert.Equal(Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config.ConfigurationType.NONE, new TotalFrame().GetConfigurationType());
    }
}
