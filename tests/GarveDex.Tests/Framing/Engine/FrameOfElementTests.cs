using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.External;
using GarveDex.Revit.FramingExtensions4D.Classes.Mark;
using GarveDex.Revit.FramingExtensions4D.Classes.Peristance;
using GarveDex.Revit.FramingExtensions4D.Classes.Selection.Filters;
using GarveDex.Revit.FramingExtensions4D.Frame.Layers;
using GarveDex.Utilities.SerializationUtils;
using Xunit;

namespace GarveDex.Tests.Framing.Engine;

public class FrameOfElementTests
{
    private readonly Document _doc = new Document();

    private Wall FramedWall(params HostObjectLayerForConfig[] layers) => FramedWall(new Dictionary<string, string>(), layers);

    private Wall FramedWall(Dictionary<string, string> parts, params HostObjectLayerForConfig[] layers)
    {
        var wall = _doc.Add(new Wall { Location = new LocationCurve(Line.CreateBound(XYZ.Zero, new XYZ(10, 0, 0))) });
        var layerFrames = new LayerFrames();
        foreach (var layer in layers) layerFrames.AddUpdate(layer);
        var schema = WallFrameDataPerisistance.GetOrCreateSchema();
        var entity = new Entity(schema);
        entity.Set<IDictionary<string, string>>(schema.GetField(WallFrameDataPerisistance.FieldName),
            new Dictionary<string, string>(parts) { { TotalFrameUtils.LayerFramesKey, Serializer.SerializeXml(layerFrames) } });
        wall.SetEntity(entity);
        return wall;
    }

    [Fact]
    public void AFrameElementFindsItsHostAndTheFrameOfItsLayer()
    {
        var sheeting = new HostObjectLayerForConfig { LayerIndex = 0, Width = 0.05, FramingLayerType = FrameLayerType.Sheeting };
        var core = new HostObjectLayerForConfig { LayerIndex = 1, Width = 0.5, FramingLayerType = FrameLayerType.Frame };
        var wall = FramedWall(sheeting, core);
        var stud = _doc.Add(new FamilyInstance());
        StudInfo.PersistOn(stud, wall.UniqueId, "0");
        var freeElement = _doc.Add(new FamilyInstance());
        StudInfo.PersistOn(freeElement, wall.UniqueId, string.Empty);

        var ofStud = ExtractFrameRelatedDataFromElement.GetSingleWallAndFrameFromStud(stud);
        var ofFreeElement = ExtractFrameRelatedDataFromElement.GetFrameFromStud(freeElement);

        Assert.Same(wall, ofStud.FrameHost.DirectFrameHost);
        Assert.Equal(0.05, Assert.Single(ofStud.Frames).LayerInfo.GetCurrentLayerWidth());
        Assert.Equal(FrameLayerType.Frame, ofFreeElement.LayerInfo.MainLayer.FramingLayerType);
        Assert.Null(ExtractFrameRelatedDataFromElement.GetSingleWallAndFrameFromStud(_doc.Add(new FamilyInstance())));
    }

    [Fact]
    public void AFreeElementAddedToAFrameIsReadBackWithItsFrame()
    {
        var core = new HostObjectLayerForConfig { LayerIndex = 1, Width = 0.5, FramingLayerType = FrameLayerType.Frame };
        var added = _doc.Add(new FamilyInstance());
        var notAdded = _doc.Add(new FamilyInstance());
        var external = new ExternalAdditionalFrameElements();
        external.AddedExternalFrameElements.Add(added, StudType.AddedExternalFreeFrameElement);
        var wall = FramedWall(new Dictionary<string, string> { { core.DicNames.ExternalAdditionalFrameElements, Serializer.SerializeXml(external) } }, core);
        StudInfo.PersistOn(added, wall.UniqueId, string.Empty);
        StudInfo.PersistOn(notAdded, wall.UniqueId, string.Empty);
        var filter = new AddedExternalFreeFrameelementSelectionFilter();

        Assert.True(filter.AllowElement(added));
        Assert.False(filter.AllowElement(notAdded));
        Assert.Same(wall, filter.GetFrame(added).FramingHost.DirectFrameHost);
    }
}
