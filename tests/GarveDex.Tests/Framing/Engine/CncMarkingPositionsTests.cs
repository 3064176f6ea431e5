using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using GarveDex.ElementExtentions.StorageClasses.CNC;
using GarveDex.ElementExtentions.StorageClasses.CNC.DataClasses;
using GarveDex.ElementExtentions.StorageClasses.CNC.DataClasses.Connections;
using GarveDex.Revit.FloorPlus;
using GarveDex.Revit.FloorPlus.Commands;
using GarveDex.Revit.FloorPlus.FramingAssemblies;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Frame.Layers;
using GarveDex.Tests.SortAndCope;
using Xunit;

namespace GarveDex.Tests.Framing.Engine;

/// <summary>
/// cWritePositionsForCNCMarking: where the members of a picked frame meet, written on each member.
/// </summary>
public class CncMarkingPositionsTests
{
    private readonly CopingModel _model = new CopingModel();
    private readonly Wall _wall;

    public CncMarkingPositionsTests()
    {
        _wall = _model.Document.Add(new Wall { Location = new LocationCurve(Line.CreateBound(XYZ.Zero, new XYZ(10, 0, 0))) });
        StoredLayerFrames.StoreOn(_wall, null, new HostObjectLayerForConfig { LayerIndex = 0, Width = 0.5, FramingLayerType = FrameLayerType.Frame });
    }

    private FamilyInstance Member(XYZ start, XYZ end, bool takesPositions = true)
    {
        var member = _model.Document.Add(new FamilyInstance { Location = new LocationCurve(Line.CreateBound(start, end)) });
        if (takesPositions)
            member.AddParameter(new Parameter(new InternalDefinition(CncMarkingPositionsWriter.PositionsParameter, dataType: SpecTypeId.String.Text), StorageType.String, ""));
        StudInfo.PersistOn(member, _wall.UniqueId, "0");
        return member;
    }

    private Result Run(params Element[] picks)
    {
        foreach (var picked in picks) _model.UiApp.ActiveUIDocument.Selection.AddPick(picked.Id);
        var core = new Core { UiApp = _model.UiApp, Action = nameof(cWritePositionsForCNCMarking), TransactionName = "CNC marking" };
        core.StartProtected();
        return core.Result;
    }

    private static string Positions(Element e) => e.LookupParameter(CncMarkingPositionsWriter.PositionsParameter).AsString();

    [Fact]
    public void ThePositionsWhereTheFramesMembersMeetAreWrittenOnEachMember()
    {
        var bottom = Member(XYZ.Zero, new XYZ(10, 0, 0));
        var top = Member(new XYZ(0, 0, 8), new XYZ(10, 0, 8));
        var endStud = Member(XYZ.Zero, new XYZ(0, 0, 8));
        var stud = Member(new XYZ(2, 0, 0), new XYZ(2, 0, 8));
        var nogging = Member(new XYZ(0, 0, 4), new XYZ(2, 0, 4), false);

        Assert.Equal(Result.Succeeded, Run(stud));

        Assert.Equal("0;610", Positions(bottom));
        Assert.Equal("0;610", Positions(top));
        Assert.Equal("0;1219;2438", Positions(endStud));
        Assert.Equal("0;1219;2438", Positions(stud));
        Assert.Null(nogging.LookupParameter(CncMarkingPositionsWriter.PositionsParameter));
    }

    [Fact]
    public void ACancelledPickWritesNothing()
    {
        var bottom = Member(XYZ.Zero, new XYZ(10, 0, 0));
        Member(new XYZ(2, 0, 0), new XYZ(2, 0, 8));

        Assert.Equal(Result.Cancelled, Run());
        Assert.Equal("", Positions(bottom));
    }

    [Fact]
    public void HowMembersMeetIsReadFromTheirEnds()
    {
        CNCElement Cnc(XYZ start, XYZ end, CNCElementType type) =>
            new CNCElement(null, new FamilyInstance(), type, Line.CreateBound(start, end), null, CncCommand.NONE, "", null);
        var plate = Cnc(XYZ.Zero, new XYZ(10, 0, 0), CNCElementType.Plate);

        CncConnectionType Type(CNCElement host, CNCElement other, XYZ basis = null) =>
            CncConnectionUtils.GetConnectionType(host, other, out _, out _, out _, out _, CncType.HowickV2, basis, false);

        Assert.Equal(CncConnectionType.SBE_PML, Type(plate, Cnc(new XYZ(2, 0, 0), new XYZ(2, 0, 8), CNCElementType.Stud)));
        Assert.Equal(CncConnectionType.STE_PEN, Type(Cnc(new XYZ(0, 0, 8), XYZ.Zero, CNCElementType.Stud), plate, new XYZ(0, 0, -1)));
        Assert.Equal(CncConnectionType.EEPP, Type(plate, Cnc(new XYZ(10, 0, 0), new XYZ(12, 0, 0), CNCElementType.Plate)));
        Assert.Equal(CncConnectionType.SM_PSEL, Type(Cnc(new XYZ(5, 0, -4), new XYZ(5, 0, 4), CNCElementType.Stud), Cnc(new XYZ(5, 0, 0), new XYZ(8, 0, 0), CNCElementType.Plate)));
    }
}
