/*
 * Runs the level-wide selection commands through Core against a model whose selection starts with
 * the picked elements. Walls are framed with sheeting layer 0 and frame layer 1 and share one wall
 * type unless a test gives another. Studs share one type and are linked to a wall with a layer
 * string. One command selects the studs of the picked stud's layer on like hosts on the same
 * level; the other selects the framed hosts on that level.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.UI;
using GarveDex.Revit.FloorPlus;
using GarveDex.Revit.FloorPlus.Commands;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.Peristance;
using GarveDex.Revit.FramingExtensions4D.Frame.Layers;
using GarveDex.Tests.SortAndCope;
using GarveDex.Utilities.SerializationUtils;
using Xunit;

namespace GarveDex.Tests.Framing.Engine;

public class SelectFramesByLevelTests
{
    private readonly CopingModel _model = new CopingModel();
    /// <summary>
    /// Every wall and stud a test makes shares these types, so only walls given another type
    /// differ.
    /// </summary>
    private readonly ElementId _wallType;
    private readonly ElementId _studType;

    public SelectFramesByLevelTests()
    {
        _wallType = _model.Document.Add(new WallType()).Id;
        _studType = _model.Document.Add(new FamilySymbol()).Id;
    }

    private Wall FramedWall(ElementId levelId, ElementId typeId = null)
    {
        var wall = _model.Document.Add(new Wall { LevelId = levelId, Location = new LocationCurve(Line.CreateBound(XYZ.Zero, new XYZ(10, 0, 0))) });
        wall.SetTypeId(typeId ?? _wallType);
        StoredLayerFrames.StoreOn(wall, null, new HostObjectLayerForConfig { LayerIndex = 0, Width = 0.05, FramingLayerType = FrameLayerType.Sheeting },
            new HostObjectLayerForConfig { LayerIndex = 1, Width = 0.5, FramingLayerType = FrameLayerType.Frame });
        return wall;
    }

    private FamilyInstance Stud(Wall wall, string layer)
    {
        var stud = _model.Document.Add(new FamilyInstance());
        stud.SetTypeId(_studType);
        using (new ModelChange(stud.Document))
            StudInfo.PersistOn(stud, wall.UniqueId, layer);
        return stud;
    }

    /// <summary>
    /// Adds each pick to the active selection, runs the named command, requires it to succeed and
    /// returns the selection it leaves.
    /// </summary>
    private ICollection<ElementId> Run(string action, params Element[] picks)
    {
        foreach (var picked in picks) _model.UiApp.ActiveUIDocument.Selection.AddPick(picked.Id);
        var core = new Core { UiApp = _model.UiApp, Action = action, TransactionName = action };
        core.StartProtected();
        Assert.Equal(Result.Succeeded, core.Result);
        return _model.UiApp.ActiveUIDocument.Selection.GetElementIds();
    }

    [Fact]
    public void APickedStudSelectsTheSameLayersFramesOfLikeHostsOnItsLevel()
    {
        var level = new ElementId(900);
        var wall = FramedWall(level);
        var picked = Stud(wall, "1");
        var sameFrameElsewhere = Stud(FramedWall(level), "1");
        // Each of these three differs from the pick in one way: another layer, another level or
        // another wall type.
        var otherLayer = Stud(wall, "0");
        var otherLevel = Stud(FramedWall(new ElementId(901)), "1");
        var otherWallType = Stud(FramedWall(level, _model.Document.Add(new WallType()).Id), "1");

        var selected = Run(nameof(cSelectSameFramesInLevel), picked);

        // Ids are sorted by value so the check does not depend on the order in which the command
        // selects them.
        Assert.Equal(new[] { picked.Id, sameFrameElsewhere.Id }, selected.OrderBy(id => id.Value));
    }

    [Fact]
    public void APickedStudSelectsTheFramedHostsOnItsHostsLevel()
    {
        var level = new ElementId(900);
        var wall = FramedWall(level);
        var otherFramed = FramedWall(level);
        // An unframed wall on the same level, which must not be selected.
        _model.Document.Add(new Wall { LevelId = level, Location = new LocationCurve(Line.CreateBound(XYZ.Zero, XYZ.BasisY)) });
        FramedWall(new ElementId(901));
        var picked = Stud(wall, "1");

        var selected = Run(nameof(cSelectFrameHostsInLevel), picked);

        Assert.Equal(new[] { wall.Id, otherFramed.Id }, selected.OrderBy(id => id.Value));
    }

    [Fact]
    public void AFrameElementWhoseHostIsGoneCannotBePicked()
    {
        var level = new ElementId(900);
        // The orphan's host is deleted before the command runs, so only the stud on the live wall
        // yields a host.
        var gone = FramedWall(new ElementId(901));
        var orphan = Stud(gone, "1");
        using (new ModelChange(_model.Document))
            _model.Document.Delete(gone.Id);
        var wall = FramedWall(level);

        var selected = Run(nameof(cSelectFrameHostsInLevel), orphan, Stud(wall, "1"));

        Assert.Equal(new[] { wall.Id }, selected);
    }
}
