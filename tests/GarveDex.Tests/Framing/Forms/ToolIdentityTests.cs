/*
 * Checks the static tool state. FramingToolIdentity.SetStaticFields takes the product's framing
 * type as text and sets the material tool flags and GLOBAL_SETTINGS.DocumentStatic;
 * UnSetStaticFields returns to wood with no document. The second test sets
 * GLOBAL_STATE.FRAME_HOST_TYPE and reads the floor, roof and wall predicates. Both tests restore
 * that state in finally blocks, since it is static and seen by every test in the process.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using GarveDex.Revit.FramingExtensions4D;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.StartUp;
using Xunit;

namespace GarveDex.Tests.Framing.Forms;

public class ToolIdentityTests
{
    [Fact]
    public void TheProductsFramingTypeDecidesTheMaterialOfTheTool()
    {
        var doc = new Document();
        try
        {
            FramingToolIdentity.SetStaticFields(doc, "Steel");
            Assert.True(GLOBAL_STATE.IsSteelTool());
            Assert.Same(doc, GLOBAL_SETTINGS.DocumentStatic);

            // Lower-case "concrete" still selects the concrete tool; the test expects the
            // structural material type to read Steel for it.
            FramingToolIdentity.SetStaticFields(doc, "concrete");
            Assert.True(GLOBAL_STATE.IsConcreteTool());
            Assert.Equal(StructuralMaterialType.Steel, GLOBAL_STATE.GetCurrentStructuralMaterialType());

            FramingToolIdentity.UnSetStaticFields();
            Assert.True(GLOBAL_STATE.IsWoodTool());
            Assert.Null(GLOBAL_SETTINGS.DocumentStatic);
        }
        finally
        {
            FramingToolIdentity.UnSetStaticFields();
        }
    }

    [Fact]
    public void FloorsAndRoofsAreToldApartFromWalls()
    {
        var before = GLOBAL_STATE.FRAME_HOST_TYPE;
        try
        {
            // A floor counts as floor-or-roof and as wood floor but not as wall-or-roof, while a
            // roof frame counts in both groups.
            GLOBAL_STATE.FRAME_HOST_TYPE = FrameHostType.Floor;
            Assert.True(GLOBAL_STATE.IsFloorRoof() && GLOBAL_STATE.IsWoodFloor());
            Assert.False(GLOBAL_STATE.IsWallOrRoof());

            GLOBAL_STATE.FRAME_HOST_TYPE = FrameHostType.RoofFrame;
            Assert.True(GLOBAL_STATE.IsWallOrRoof() && GLOBAL_STATE.IsFloorRoof());

            GLOBAL_STATE.FRAME_HOST_TYPE = FrameHostType.WallFrame;
            Assert.True(GLOBAL_STATE.IsWall());
            Assert.False(GLOBAL_STATE.IsFloorRoof());
        }
        finally
        {
            GLOBAL_STATE.FRAME_HOST_TYPE = before;
        }
    }
}
