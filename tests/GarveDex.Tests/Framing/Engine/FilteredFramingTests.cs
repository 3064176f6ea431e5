/*
 * Frames one floor directly through FilteredFramingService, without running a command, and checks
 * that a wood configuration chosen by framing configuration frames only the layer marked Frame.
 * The floor type has a 0.1 layer over a 0.8 structure layer. The floor is a 10 by 6 outline
 * extruded 0.9 up. The layer kinds are set on a link object in memory and handed straight to
 * FrameLayers together with the floor.
 */
using System.Collections.Generic;
using System.Linq;
using Ac.Revit.Framing4D.UI.ViewModels.FrameHostTypes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using GarveDex.Revit.FramingExtensions4D.Frame.Layers;
using GarveDex.Tests.SortAndCope;
using Xunit;

namespace GarveDex.Tests.Framing.Engine;

public class FilteredFramingTests
{
    [Fact]
    public void AConfigurationAppliedToAFloorFramesOnlyTheLayerOfItsKind()
    {
        var model = new CopingModel();
        var doc = model.Document;
        // The configuration's TypeUID below points at this joist type's UniqueId.
        var joist = doc.Add(new FamilySymbol { Category = Category.GetCategory(doc, BuiltInCategory.OST_StructuralFraming) });
        var type = doc.Add(new FloorType());
        using (new ModelChange(doc))
            type.SetCompoundStructure(CompoundStructure.CreateSimpleCompoundStructure(new List<CompoundStructureLayer>
            {
                new(0.1, MaterialFunctionAssignment.None, ElementId.InvalidElementId),
                new(0.8, MaterialFunctionAssignment.Structure, ElementId.InvalidElementId)
            }));
        var floor = new Floor { Category = Category.GetCategory(doc, BuiltInCategory.OST_Floors) };
        floor.SetTypeId(type.Id);
        var corners = new[] { XYZ.Zero, new XYZ(10, 0, 0), new XYZ(10, 6, 0), new XYZ(0, 6, 0) };
        floor.Geometry.Add(GeometryCreationUtilities.CreateExtrusionGeometry(
            new[] { CurveLoop.Create(corners.Select((p, i) => (Curve)Line.CreateBound(p, corners[(i + 1) % 4])).ToList()) }, XYZ.BasisZ, 0.9));
        doc.Add(floor);
        var config = new FrameConfigurationInfo();
        config.DefaultCommonFramingSettings.ConfigType = ConfigurationType.Wood;
        config.DefaultCommonFramingSettings.TypeUID = joist.UniqueId;
        // A spacing of 2 over the floor's length of 10 gives the four inner joists at 2, 4, 6 and
        // 8 that the last assertion counts.
        config.DefaultVerticalStudsInfo.Spacing = 2;
        // Index 0 is the 0.1 layer and index 1 the 0.8 structure layer; the second assertion
        // relies on index 1 being the one marked Frame.
        var links = new HostObjectAttrbutesAndLayerInfo(type);
        links.LayerInfo[0].FramingLayerType = FrameLayerType.Nailer;
        links.LayerInfo[1].FramingLayerType = FrameLayerType.Frame;

        // The fourth argument is null here; the opening-apply path in FrameModifyCommandTests
        // passes the picked host there instead.
        var result = new FilteredFramingService(model.UiApp.ActiveUIDocument, config, ConfigurationPickMode.ByFramingConfig, null, ApplyFramingConfigurationSource.Frame)
            .FrameLayers(out var frames, new FramingHost(floor), links);

        Assert.Equal(Result.Succeeded, result);
        // Only layer 1, the Frame layer, gets a frame; the Nailer layer is left unframed by this
        // wood configuration.
        Assert.Equal(1, Assert.Single(frames).LayerInfo.MainLayer.LayerIndex);
        Assert.Equal(4, frames[0].VerticalSegmentGroups.Single().Segments.Count);
    }
}
