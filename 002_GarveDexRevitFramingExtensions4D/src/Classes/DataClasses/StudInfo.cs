using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using GarveDex.Revit.FramingExtensions4D.Classes.Peristance;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    /// What a frame element (stud, plate, nogging, ...) stores about the frame it belongs to: the host, the frame
    /// (the number of its layer; empty where it belongs to the host rather than to one layer's frame) and the uid of
    /// the frame's beam that it is (a copied element keeps its source's).
    /// </summary>
    public class StudInfo
    {
        private const string HostUidKey = "HostUid";
        private const string FrameUidKey = "FrameUid";
        private const string StudUidKey = "StudUid";

        public string HostUid { get; set; }

        public string FrameUid { get; set; }

        public string StudUid { get; set; }

        public void PersistOn(Element element)
        {
            var schema = StudDataPersistance.GetOrCreateSchema();
            var entity = new Entity(schema);
            entity.Set<IDictionary<string, string>>(schema.GetField(StudDataPersistance.FieldName),
                new Dictionary<string, string>
                {
                    { HostUidKey, HostUid ?? string.Empty },
                    { FrameUidKey, FrameUid ?? string.Empty },
                    { StudUidKey, StudUid ?? string.Empty }
                });
            element.SetEntity(entity);
        }

        public static void PersistOn(Element element, string hostUid, string frameUid)
        {
            new StudInfo { HostUid = hostUid, FrameUid = frameUid, StudUid = element.UniqueId }.PersistOn(element);
        }

        /// <summary>
        /// The info the element stores; null where it stores none (it is no frame element).
        /// </summary>
        public static StudInfo GetStudInfoFromElement(Element element)
        {
            var schema = StudDataPersistance.GetSchema();
            var entity = schema != null ? element?.GetEntity(schema) : null;
            if (entity == null || !entity.IsValid())
                return null;
            var map = entity.Get<IDictionary<string, string>>(schema.GetField(StudDataPersistance.FieldName));
            map.TryGetValue(HostUidKey, out var hostUid);
            map.TryGetValue(FrameUidKey, out var frameUid);
            map.TryGetValue(StudUidKey, out var studUid);
            return new StudInfo { HostUid = hostUid, FrameUid = frameUid, StudUid = studUid };
        }
    }
}
