/*
 * Runs the part commands (update parameters, reset, apply sheathing, split, modify split) through
 * Core on a model built in memory. A command's element and point picks are queued on the selection
 * before Core starts it. With no pick queued, a picking command ends Cancelled. Tests inspect the
 * PartMaker elements that record divisions and the part elements left afterwards. The sheathing
 * tests use a layered wall whose layer links and named configurations are written to a temporary
 * tool folder, which is set for each test and removed afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Ac.Revit.Framing4D.UI.ViewModels.FrameHostTypes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using GarveDex.Revit.FloorPlus;
using GarveDex.Revit.FloorPlus.Commands;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.Parts;
using GarveDex.Revit.FramingExtensions4D.Classes.Parts.Split;
using GarveDex.Revit.FramingExtensions4D.Classes.Parts.Split.Modify;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using GarveDex.Revit.FramingExtensions4D.Forms.PartConfiguration.VM;
using GarveDex.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.PartConfiguration;
using GarveDex.Revit.FramingExtensions4D.Frame.Layers;
using GarveDex.Utilities.AppDomainUtils;
using GarveDex.Utilities.SerializationUtils;
using GarveDex.Tests.SortAndCope;
using Xunit;

namespace GarveDex.Tests.Framing.Parts;

public class PartCommandTests
{
    /// <summary>
    /// A wall along x (0 to 4) with its layer's part (0 to 4 long, 0 to 8 high), which carries the calculated size parameters.
    /// </summary>
    private static (CopingModel model, Wall wall, Part layerPart) WallWithPart()
    {
        var model = new CopingModel();
        var wall = model.Document.Add(new Wall { Location = new LocationCurve(Line.CreateBound(XYZ.Zero, new XYZ(4, 0, 0))) });
        var part = model.Document.Add(new Part { Category = model.Document.Settings.Categories[BuiltInCategory.OST_Parts] });
        part.SetSourceElementIds(new[] { wall.Id });
        part.Geometry.Add(Box(0, 4));
        // Both parameters start at 0, so a test can tell a value the command wrote from one it
        // left alone.
        part.AddParameter(new Parameter(new InternalDefinition("Calculated Height"), StorageType.Double, 0.0));
        part.AddParameter(new Parameter(new InternalDefinition("Calculated Length"), StorageType.Double, 0.0));
        return (model, wall, part);
    }

    private static Solid Box(double from, double to)
    {
        var corners = new[] { new XYZ(from, 0, 0), new XYZ(to, 0, 0), new XYZ(to, 0, 8), new XYZ(from, 0, 8) };
        // Each corner is joined to the next one, and index 3 wraps to 0 through % 4. This closes
        // the rectangle in the XZ plane.
        var loop = CurveLoop.Create(corners.Select((p, i) => (Curve)Line.CreateBound(p, corners[(i + 1) % 4])).ToList());
        // The rectangle is extruded 0.05 along +Y, so every box is a thin panel from x = from to x
        // = to, 8 high.
        return GeometryCreationUtilities.CreateExtrusionGeometry(new List<CurveLoop> { loop }, XYZ.BasisY, 0.05);
    }

    /// <summary>
    /// The part divided in two (0 to 1 and 1 to 4) along a line at x = 1, the division recorded.
    /// </summary>
    private static List<Part> Divide(Document doc, Part part)
    {
        using var change = new ModelChange(doc);
        // DivideParts records the division as a PartMaker that lists the part and the x = 1 line.
        // The pieces are then added by hand, each sourced from the divided part.
        PartUtils.DivideParts(doc, new[] { part.Id }, new ElementId[0], new List<Curve> { Line.CreateBound(new XYZ(1, 0, 0), new XYZ(1, 0, 8)) }, ElementId.InvalidElementId);
        return new[] { (0.0, 1.0), (1.0, 4.0) }.Select(x =>
        {
            var piece = doc.Add(new Part { Category = part.Category });
            piece.SetSourceElementIds(new[] { part.Id });
            piece.Geometry.Add(Box(x.Item1, x.Item2));
            return piece;
        }).ToList();
    }

    private static Core Run(CopingModel model, string action)
    {
        // Core finds the command by its Action name and runs it in a transaction of that name. The
        // test reads the returned Core's Result.
        var core = new Core { UiApp = model.UiApp, Action = action, TransactionName = action };
        core.StartProtected();
        return core;
    }

    [Fact]
    public void UpdatePartsParametersWritesThePickedPartsHeightAndLengthAlongItsWall()
    {
        var (model, _, part) = WallWithPart();
        model.UiApp.ActiveUIDocument.Selection.AddPick(part.Id);

        Assert.Equal(Result.Succeeded, Run(model, nameof(cUpdatePartsParameters)).Result);

        // Height 8 comes from the box's z span (0 to 8). Length 4 comes from the wall line, x 0 to
        // 4.
        Assert.Equal(8.0, part.LookupParameter("Calculated Height").AsDouble(), 6);
        Assert.Equal(4.0, part.LookupParameter("Calculated Length").AsDouble(), 6);
    }

    [Fact]
    public void UpdatePartsParametersRefusesAWallAndEndsCancelledWithNothingWritten()
    {
        var (model, wall, part) = WallWithPart();
        model.UiApp.ActiveUIDocument.Selection.AddPick(wall.Id);

        // The command accepts only parts, so picking the wall ends the run Cancelled.
        Assert.Equal(Result.Cancelled, Run(model, nameof(cUpdatePartsParameters)).Result);
        Assert.Equal(0.0, part.LookupParameter("Calculated Height").AsDouble());
    }

    [Fact]
    public void ResetPartsRemovesThePickedWallsDivisionsAndKeepsItsLayerPart()
    {
        var (model, wall, part) = WallWithPart();
        var pieces = Divide(model.Document, part);
        model.UiApp.ActiveUIDocument.Selection.AddPick(wall.Id);

        // Picking the wall selects its parts. Reset deletes each PartMaker with its pieces and
        // leaves the original layer part in place.
        Assert.Equal(Result.Succeeded, Run(model, nameof(cResetParts)).Result);

        Assert.Empty(model.Document.Elements.OfType<PartMaker>());
        Assert.All(pieces, x => Assert.Null(model.Document.GetElement(x.Id)));
        Assert.Same(part, model.Document.GetElement(part.Id));
    }

    [Fact]
    public void ResetPartsCancelledPickEndsCancelledWithTheDivisionKept()
    {
        var (model, _, part) = WallWithPart();
        var pieces = Divide(model.Document, part);

        // No pick is queued, so the pick is cancelled and neither the PartMaker nor the pieces are
        // touched.
        Assert.Equal(Result.Cancelled, Run(model, nameof(cResetParts)).Result);

        Assert.Single(model.Document.Elements.OfType<PartMaker>());
        Assert.All(pieces, x => Assert.NotNull(model.Document.GetElement(x.Id)));
    }

    [Fact]
    public void ResetPartsNotPredefinedToBeFramedKeepsTheDivisionOfAPartThatCarriesAFrame()
    {
        var (model, wall, framedPart) = WallWithPart();
        // A second part on the same wall is divided too. Only the first part's piece carries a
        // frame, so the reset has one division to keep and one to remove.
        var other = model.Document.Add(new Part { Category = framedPart.Category });
        other.SetSourceElementIds(new[] { wall.Id });
        var framedPieces = Divide(model.Document, framedPart);
        var otherPieces = Divide(model.Document, other);
        // A TotalFrame is persisted on piece 0 as layer 0 of type Frame. This marks that piece's
        // part as framed.
        using (new ModelChange(framedPieces[0].Document))
            new TotalFrame().PersistOn(new FramingHost(framedPieces[0]), new HostObjectLayerForConfig { LayerIndex = 0, FramingLayerType = FrameLayerType.Frame });
        model.UiApp.ActiveUIDocument.Selection.AddPick(wall.Id);

        Assert.Equal(Result.Succeeded, Run(model, nameof(cResetPartsNotPredefinedToBeFramed)).Result);

        Assert.All(framedPieces, x => Assert.NotNull(model.Document.GetElement(x.Id)));
        Assert.All(otherPieces, x => Assert.Null(model.Document.GetElement(x.Id)));
        // Exactly one PartMaker survives, and it divides only the framed part.
        Assert.Equal(new[] { framedPart.Id }, Assert.Single(model.Document.Elements.OfType<PartMaker>()).DividedElementIds);
    }

    [Fact]
    public void ResetAllPartsRemovesTheDivisionsOfEveryHostsParts()
    {
        var (model, _, part) = WallWithPart();
        var secondWall = model.Document.Add(new Wall { Location = new LocationCurve(Line.CreateBound(new XYZ(0, 5, 0), new XYZ(4, 5, 0))) });
        var second = model.Document.Add(new Part { Category = part.Category });
        second.SetSourceElementIds(new[] { secondWall.Id });
        Divide(model.Document, part);
        Divide(model.Document, second);

        // The command needs no pick. It resets the parts of both walls.
        Assert.Equal(Result.Succeeded, Run(model, nameof(cResetAllParts)).Result);

        Assert.Empty(model.Document.Elements.OfType<PartMaker>());
        // Every piece is gone, so only the two original parts remain, compared in id order.
        Assert.Equal(new[] { part.Id, second.Id }, model.Document.Elements.OfType<Part>().Select(x => x.Id).OrderBy(x => x.Value));
    }

    /// <summary>
    /// A wall whose type has an outer and an inner sheathing layer (linked as sheathing to the configuration "OSB",
    /// which splits the outer layer's bottom off at 0.5 and the inner one's at 1) around a core layer (linked as
    /// paneling to "Board", which splits at 0.5; left out where not <paramref name="withCore"/>), each with its part. Runs the
    /// test in a tool folder of its own.
    /// </summary>
    private static void WithLayeredWall(Action<CopingModel, Wall, Part, Part, Part> test, bool withCore = true)
    {
        // A random folder under the temp path keeps each test's links and configurations apart
        // from other runs.
        var folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        // Pointing ApplicationData_ProductH40 at the folder makes the link file and the persisted
        // configurations go there.
        ConfigAppDomain.SetValue("ApplicationData_ProductH40", folder);
        try
        {
            var model = new CopingModel();
            var doc = model.Document;
            using (new ModelChange(doc))
                doc.ActiveView = ViewSection.CreateDetail(doc, ElementId.InvalidElementId, new BoundingBoxXYZ());
            var osb = doc.Add(new Material());
            var board = doc.Add(new Material());
            var gypsum = doc.Add(new Material());
            var type = doc.Add(new WallType());
            using (new ModelChange(doc))
                type.SetCompoundStructure(CompoundStructure.CreateSimpleCompoundStructure(new List<CompoundStructureLayer>
                {
                    new CompoundStructureLayer(0.05, MaterialFunctionAssignment.None, osb.Id),
                    new CompoundStructureLayer(0.5, MaterialFunctionAssignment.Structure, board.Id),
                    new CompoundStructureLayer(0.05, MaterialFunctionAssignment.None, gypsum.Id)
                }.Where(x => withCore || x.MaterialId != board.Id).ToList()));
            var wall = doc.Add(new Wall { Location = new LocationCurve(Line.CreateBound(XYZ.Zero, new XYZ(4, 0, 0))) });
            wall.SetTypeId(type.Id);
            Part LayerPart(Material material)
            {
                var part = doc.Add(new Part { Category = doc.Settings.Categories[BuiltInCategory.OST_Parts] });
                part.SetSourceElementIds(new[] { wall.Id });
                part.Geometry.Add(Box(0, 4));
                part.AddParameter(new Parameter(BuiltInParameter.DPART_MATERIAL_ID_PARAM, StorageType.ElementId, material.Id));
                return part;
            }
            var links = new HostObjectAttrbutesAndLayerInfo(type);
            links.LayerInfo[0].FramingLayerType = FrameLayerType.Sheeting;
            links.LayerInfo[0].SheathingConfigurationName = "OSB";
            if (withCore)
            {
                links.LayerInfo[1].FramingLayerType = FrameLayerType.Paneling;
                links.LayerInfo[1].SheathingConfigurationName = "Board";
            }
            links.LayerInfo.Last().FramingLayerType = FrameLayerType.Sheeting;
            links.LayerInfo.Last().SheathingConfigurationName = "OSB";
            // Every layer allows its parts to be split. Without that flag a layer's parts would
            // not be divided by these commands.
            links.LayerInfo.ForEach(x => x.AllowToSplitParts = true);
            // The links are written as an XML list with one entry for this wall type, at the path
            // the commands read.
            File.WriteAllText(HostObjectAttrbutesAndLayerInfo.GetLinksPath(), Serializer.SerializeXml(new List<HostObjectAttrbutesAndLayerInfo> { links }));
            var sheathing = new SheathingConfigurationVM { ConfigurationName = "OSB" };
            sheathing.SheatingLayoutSettings.OuterSheathing.FirstLayer.BottomSplitOffOffset = 0.5;
            // The two sides get different bottom offsets, 0.5 outer and 1.0 inner. The division
            // height then shows which side's layout was applied.
            sheathing.SheatingLayoutSettings.InnerSheathing.FirstLayer.BottomSplitOffOffset = 1.0;
            sheathing.Persist();
            var paneling = new PartConfigurationVM { ConfigurationName = "Board" };
            paneling.SheatingLayoutSettings.BottomSplitOffOffset = 0.5;
            paneling.Persist();
            // The core part is passed as null when the wall has no core layer.
            test(model, wall, LayerPart(osb), withCore ? LayerPart(board) : null, LayerPart(gypsum));
        }
        finally
        {
            // The setting is cleared and the folder deleted even when the test fails.
            ConfigAppDomain.SetValue("ApplicationData_ProductH40", null);
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);
        }
    }

    [Fact]
    public void ApplySheathingDividesEachSheathingPartByTheLayoutOfItsSideAndLeavesTheCore()
    {
        WithLayeredWall((model, wall, outer, core, inner) =>
        {
            model.UiApp.ActiveUIDocument.Selection.AddPick(wall.Id);

            Assert.Equal(Result.Succeeded, Run(model, nameof(cApplySheathing)).Result);

            // Each PartMaker is keyed by its single divided part and mapped to its single curve.
            // The assert fails if any division covers more parts or curves.
            var divisions = model.Document.Elements.OfType<PartMaker>().ToDictionary(x => Assert.Single(x.DividedElementIds), x => Assert.Single(x.DivisionCurves));
            // Only the two sheathing parts are divided. The paneling core is left alone by
            // cApplySheathing.
            Assert.Equal(new[] { outer.Id, inner.Id }, divisions.Keys.OrderBy(x => x.Value));
            // The outer part is cut at z = 0.5 and the inner one at z = 1.0, matching the OSB
            // outer and inner first-layer offsets.
            Assert.All(divisions[outer.Id].Tessellate(), p => Assert.Equal(0.5, p.Z, 6));
            Assert.All(divisions[inner.Id].Tessellate(), p => Assert.Equal(1.0, p.Z, 6));
        });
    }

    [Fact]
    public void ApplySheathingDividesTheInnerOfTwoCoreSheathingPartsByTheInnerLayout()
    {
        WithLayeredWall((model, wall, outer, _, inner) =>
        {
            model.UiApp.ActiveUIDocument.Selection.AddPick(wall.Id);

            Assert.Equal(Result.Succeeded, Run(model, nameof(cApplySheathing)).Result);

            // Without a core both layers sit next to each other. The last layer still takes the
            // inner layout, at 1.0.
            var divisions = model.Document.Elements.OfType<PartMaker>().ToDictionary(x => Assert.Single(x.DividedElementIds), x => Assert.Single(x.DivisionCurves));
            Assert.All(divisions[outer.Id].Tessellate(), p => Assert.Equal(0.5, p.Z, 6));
            Assert.All(divisions[inner.Id].Tessellate(), p => Assert.Equal(1.0, p.Z, 6));
        }, withCore: false);
    }

    [Fact]
    public void SplitPartsDividesThePickedWallsOtherLayersPartByItsPartConfiguration()
    {
        WithLayeredWall((model, wall, _, core, _) =>
        {
            model.UiApp.ActiveUIDocument.Selection.AddPick(wall.Id);

            Assert.Equal(Result.Succeeded, Run(model, nameof(cSplitParts)).Result);

            // Only the core part, the paneling layer linked to "Board", is divided. Its sheathing
            // layers are not.
            Assert.Equal(new[] { core.Id }, Assert.Single(model.Document.Elements.OfType<PartMaker>()).DividedElementIds);
        });
    }

    [Fact]
    public void SplitOnePartOnTheFlyDividesThePickedPartAlongTheLineBetweenThePickedPoints()
    {
        var (model, _, part) = WallWithPart();
        var selection = model.UiApp.ActiveUIDocument.Selection;
        selection.AddPick(part.Id);
        // After the part, the two queued points set the ends of the division line, from (1,0,0) to
        // (1,0,8).
        selection.AddPick(new XYZ(1, 0, 0));
        selection.AddPick(new XYZ(1, 0, 8));

        Assert.Equal(Result.Succeeded, Run(model, nameof(cSplitOnePartOnTheFly)).Result);

        var division = Assert.Single(model.Document.Elements.OfType<PartMaker>());
        Assert.Equal(new[] { part.Id }, division.DividedElementIds);
        var line = Assert.Single(division.DivisionCurves);
        Assert.True(line.GetEndPoint(0).IsAlmostEqualTo(new XYZ(1, 0, 0)) && line.GetEndPoint(1).IsAlmostEqualTo(new XYZ(1, 0, 8)));
    }

    [Fact]
    public void ModifyPartSplitRefusesAWallAndEndsCancelled()
    {
        var (model, wall, part) = WallWithPart();
        Divide(model.Document, part);
        model.UiApp.ActiveUIDocument.Selection.AddPick(wall.Id);

        // The wall pick is refused. The run ends Cancelled and the earlier division stays.
        Assert.Equal(Result.Cancelled, Run(model, nameof(Revit.FloorPlus.Commands.Sheathing.cModifyPartSplit)).Result);
        Assert.Single(model.Document.Elements.OfType<PartMaker>());
    }

    [Fact]
    public void ModifySheathingPanelingOpeningsWithTheOpeningPickCancelledKeepsThePartsDivision()
    {
        WithLayeredWall((model, _, sheathing, _, _) =>
        {
            var pieces = Divide(model.Document, sheathing);
            // A piece is picked, but no opening pick is queued, so the opening pick is cancelled.
            model.UiApp.ActiveUIDocument.Selection.AddPick(pieces[0].Id);

            Assert.Equal(Result.Cancelled, Run(model, nameof(Revit.FloorPlus.Commands.Sheathing.cModifySheathingPanelingOpenings)).Result);

            Assert.Equal(new[] { sheathing.Id }, Assert.Single(model.Document.Elements.OfType<PartMaker>()).DividedElementIds);
            Assert.All(pieces, x => Assert.NotNull(model.Document.GetElement(x.Id)));
        });
    }

    /// <summary>
    /// The outer sheathing of the layered wall divided by cApplySheathing ("OSB", bottom split off at 0.5), then
    /// cModifyPartSplit (<paramref name="openings"/>: cModifySheathingPanelingOpenings, a door 2 wide picked) on it,
    /// its window's work done as the window does it: <paramref name="window"/> edits the configuration shown first
    /// and tells whether OK or Cancel closes it. OK hands the configuration shown to the window's repository and
    /// closes as accepted (the modification window's configuration manager); Cancel closes as not saved.
    /// </summary>
    private static void ModifyAppliedSheathing(bool openings, Func<SheathingConfigurationVM, PartLayerMetadata, bool> window,
        Action<CopingModel, Part, Result> test) => WithLayeredWall((model, wall, outer, _, _) =>
    {
        var selection = model.UiApp.ActiveUIDocument.Selection;
        selection.AddPick(wall.Id);
        // Applying sheathing first gives the outer part a division at 0.5 for the modification to
        // replace.
        Run(model, nameof(cApplySheathing));
        selection.AddPick(outer.Id);
        if (openings)
        {
            var door = model.Document.Add(new FamilyInstance { Category = model.Document.Settings.Categories[BuiltInCategory.OST_Doors] });
            // The door box runs from x 1 to 3, which makes it 2 wide.
            door.Geometry.Add(Box(1, 3));
            selection.AddPick(door.Id);
        }
        // The prompt runs inside one model change, as the command would.
        using var change = new ModelChange(model.Document);
        var result = SheathingPartManagerBase.PromptToModifyPartSplit(model.UiApp.ActiveUIDocument, openings, (uiDoc, layer, part, metadata, _) =>
            SheathingPartManagerBase.PickConfigPanelingOrSheathing<SheathingConfigurationVM>(uiDoc, layer, part, metadata, (_, repository, shownFor) =>
            {
                // The first configuration of the window's repository is the one edited as shown.
                var shown = repository.Configurations.First().Item;
                if (!window(shown, shownFor))
                    return false;
                ((ModifySingePartOrSheathingConfigurationVmRepository<SheathingConfigurationVM>)repository).GetDefaultConfig().Item = shown;
                return true;
            }));
        test(model, outer, result);
    });

    private static Curve DivisionOf(CopingModel model, Part part) =>
        Assert.Single(Assert.Single(model.Document.Elements.OfType<PartMaker>(), x => x.DividedElementIds.Contains(part.Id)).DivisionCurves);

    private static SheathingConfigurationVM SavedOsb() =>
        PartOrSheathingConfigurationVmRepository<SheathingConfigurationVM>.GetRepository().Configurations.Single(x => x.Item.ConfigurationName == "OSB").Item;

    [Fact]
    public void ModifyPartSplitOkDividesThePartAgainByTheConfigurationAsEditedAndWritesNoConfiguration()
    {
        ModifyAppliedSheathing(false, (shown, _) =>
        {
            shown.SheatingLayoutSettings.OuterSheathing.FirstLayer.BottomSplitOffOffset = 2;
            return true;
        }, (model, outer, result) =>
        {
            Assert.Equal(Result.Succeeded, result);
            // The edited offset 2 moves the part's division to z = 2.
            Assert.All(DivisionOf(model, outer).Tessellate(), p => Assert.Equal(2.0, p.Z, 6));
            // The saved OSB still holds 0.5, so OK applies the edit to the part without persisting
            // it.
            Assert.Equal(0.5, SavedOsb().SheatingLayoutSettings.OuterSheathing.FirstLayer.BottomSplitOffOffset);
        });
    }

    [Fact]
    public void ModifyPartSplitCancelKeepsThePartsDivision()
    {
        ModifyAppliedSheathing(false, (shown, _) =>
        {
            shown.SheatingLayoutSettings.OuterSheathing.FirstLayer.BottomSplitOffOffset = 2;
            return false;
        }, (model, outer, result) =>
        {
            Assert.Equal(Result.Cancelled, result);
            // Cancel ends Cancelled and leaves the division at 0.5.
            Assert.All(DivisionOf(model, outer).Tessellate(), p => Assert.Equal(0.5, p.Z, 6));
        });
    }

    [Fact]
    public void ModifySheathingPanelingOpeningsOkKeepsTheDoorsEditedOffsetOnThePartDividedAgain()
    {
        ModifyAppliedSheathing(true, (shown, metadata) =>
        {
            // The configuration is prepared for the opening modification from the metadata the
            // window was shown for, then the outer door offset is set to 0.25.
            shown.UpdateForOpeningModification((ModifyOpeningPartLayerMetadata)metadata);
            shown.AdditionalOpeningOffsets.OuterSheathing.Door.FirstLayer.Offset = 0.25;
            return true;
        }, (model, outer, result) =>
        {
            Assert.Equal(Result.Succeeded, result);
            // The bottom split is unchanged, so the division stays at 0.5.
            Assert.All(DivisionOf(model, outer).Tessellate(), p => Assert.Equal(0.5, p.Z, 6));
            // The configuration read from the part's split info keeps the door offset 0.25, while
            // the saved OSB keeps 0.
            var kept = new PartSplitInfoProvider().Provide(outer).Configuration.SheathingConfiguration;
            Assert.Equal(0.25, kept.AdditionalOpeningOffsets.OuterSheathing.Door.FirstLayer.Offset);
            Assert.Equal(0.0, SavedOsb().AdditionalOpeningOffsets.OuterSheathing.Door.FirstLayer.Offset);
        });
    }
}
