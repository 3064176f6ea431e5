/*
 * Writes a host's framed layers into the frame data's extensible storage in the same form that the
 * frame code reads. A test can therefore mark a host as framed without running the framing.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.Peristance;
using GarveDex.Revit.FramingExtensions4D.Frame.Layers;
using GarveDex.Utilities.SerializationUtils;

namespace GarveDex.Tests.Framing;

/// <summary>Stores a host's list of framed layers (and any parts under their keys) as the frames' storage keeps it.</summary>
static class StoredLayerFrames
{
    /// <summary>
    /// Copies the optional parts, or none if null, and adds the serialized layer list under the
    /// layer frames key. Parts that already hold that key make the dictionary initializer throw.
    /// The entity is set inside a model change.
    /// </summary>
    public static void StoreOn(Element host, IDictionary<string, string> parts, params HostObjectLayerForConfig[] layers)
    {
        var layerFrames = new LayerFrames();
        foreach (var layer in layers) layerFrames.AddUpdate(layer);
        var schema = WallFrameDataPerisistance.GetOrCreateSchema();
        var entity = new Entity(schema);
        entity.Set<IDictionary<string, string>>(schema.GetField(WallFrameDataPerisistance.FieldName),
            new Dictionary<string, string>(parts ?? new Dictionary<string, string>()) { { TotalFrameUtils.LayerFramesKey, Serializer.SerializeXml(layerFrames) } });
        using (new ModelChange(host.Document))
            host.SetEntity(entity);
    }
}
