/*
 * Checks which connection type CncConnectionUtils.GetConnectionType reports for two CNC elements
 * built from bare lines, with no document. Each assertion places a stud or plate so that one
 * member's start, end or middle meets the other, and expects the named type.
 */
using Autodesk.Revit.DB;
using GarveDex.ElementExtentions.StorageClasses.CNC;
using GarveDex.ElementExtentions.StorageClasses.CNC.DataClasses;
using GarveDex.ElementExtentions.StorageClasses.CNC.DataClasses.Connections;
using Xunit;

namespace GarveDex.Tests.Framing.Engine;

/// <summary>
/// cWritePositionsForCNCMarking names how the members meet by <see cref="CncConnectionUtils"/> (the command itself runs
/// in <see cref="FrameModifyCommandTests"/>, on a framed floor).
/// </summary>
public class CncMarkingPositionsTests
{
    [Fact]
    public void HowMembersMeetIsReadFromTheirEnds()
    {
        // Each element gets only an empty FamilyInstance, its type and its line. The other
        // arguments are null or empty.
        CNCElement Cnc(XYZ start, XYZ end, CNCElementType type) =>
            new CNCElement(null, new FamilyInstance(), type, Line.CreateBound(start, end), null, CncCommand.NONE, "", null);
        var plate = Cnc(XYZ.Zero, new XYZ(10, 0, 0), CNCElementType.Plate);

        // The four out values are discarded. The basis is passed only where the stud runs
        // downward.
        CncConnectionType Type(CNCElement host, CNCElement other, XYZ basis = null) =>
            CncConnectionUtils.GetConnectionType(host, other, out _, out _, out _, out _, CncType.HowickV2, basis, false);

        // A stud starting on the plate's middle at x 2.
        Assert.Equal(CncConnectionType.SBE_PML, Type(plate, Cnc(new XYZ(2, 0, 0), new XYZ(2, 0, 8), CNCElementType.Stud)));
        Assert.Equal(CncConnectionType.STE_PEN, Type(Cnc(new XYZ(0, 0, 8), XYZ.Zero, CNCElementType.Stud), plate, new XYZ(0, 0, -1)));
        // Plates meeting end to end at x 10.
        Assert.Equal(CncConnectionType.EEPP, Type(plate, Cnc(new XYZ(10, 0, 0), new XYZ(12, 0, 0), CNCElementType.Plate)));
        // The plate's start at x 5 meets the stud's middle.
        Assert.Equal(CncConnectionType.SM_PSEL, Type(Cnc(new XYZ(5, 0, -4), new XYZ(5, 0, 4), CNCElementType.Stud), Cnc(new XYZ(5, 0, 0), new XYZ(8, 0, 0), CNCElementType.Plate)));
    }
}
