using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.UI;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Details.AdditionalDetails;
using GarveDex.Revit.FramingExtensions4D.Classes.Peristance;
using GarveDex.Revit.FramingExtensions4D.Frame.Layers;
using GarveDex.Utilities.SerializationUtils;
using Xunit;

namespace GarveDex.Tests.Framing.Data;

public class AdditionalDetailsDeleterTests
{
    [Fact]
    public void DeletingOnAStudRemovesTheFramesFaceHostedDetailsOnItAndNoOthers()
    {
        var doc = new Document();
        var core = new HostObjectLayerForConfig { LayerIndex = 1, Width = 0.5, FramingLayerType = FrameLayerType.Frame };
        var layerFrames = new LayerFrames();
        layerFrames.AddUpdate(core);
        var manager = new AdditionalDetailsManager { AdditionalDetails = ["detail", "elsewhere"] };
        var wall = doc.Add(new Wall { Location = new LocationCurve(Line.CreateBound(XYZ.Zero, new XYZ(10, 0, 0))) });
        var schema = WallFrameDataPerisistance.GetOrCreateSchema();
        var entity = new Entity(schema);
        entity.Set<IDictionary<string, string>>(schema.GetField(WallFrameDataPerisistance.FieldName), new Dictionary<string, string>
        {
            { TotalFrameUtils.LayerFramesKey, Serializer.SerializeXml(layerFrames) },
            { core.DicNames.AdditionalElementsManager, Serializer.SerializeXml(manager) }
        });
        wall.SetEntity(entity);
        var stud = doc.Add(new FamilyInstance { Location = new LocationCurve(Line.CreateBound(XYZ.Zero, new XYZ(0, 0, 8))) });
        StudInfo.PersistOn(stud, wall.UniqueId, string.Empty);
        var family = doc.Add(new Family());
        family.AddParameter(new Parameter(BuiltInParameter.FAMILY_HOSTING_BEHAVIOR, StorageType.Integer, (int)FamilyHostingBehavior.Face));
        var faceBased = doc.Add(new FamilySymbol { Family = family });
        FamilyInstance Detail(string uid, Element host, XYZ at)
        {
            var detail = doc.Add(new FamilyInstance { UniqueId = uid, Host = host, Location = new LocationPoint(at) });
            detail.SetTypeId(faceBased.Id);
            return detail;
        }
        var onStud = Detail("detail", stud, new XYZ(0, 0, 4));
        var notOfFrame = Detail("other", stud, new XYZ(0, 0, 5));
        var elsewhere = Detail("elsewhere", doc.Add(new FamilyInstance { Location = new LocationPoint(new XYZ(50, 0, 0)) }), new XYZ(50, 0, 1));

        AdditionalDetailsDeleter.DeleteOnVertical(new UIDocument(doc), stud);

        Assert.Null(doc.GetElement(onStud.Id));
        Assert.NotNull(doc.GetElement(notOfFrame.Id));
        Assert.NotNull(doc.GetElement(elsewhere.Id));
    }
}
