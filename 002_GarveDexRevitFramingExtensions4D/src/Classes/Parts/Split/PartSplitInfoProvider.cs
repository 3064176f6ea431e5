using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using GarveDex.GlobalConstants.Constants;
using GarveDex.Utilities.SerializationUtils;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Parts.Split
{
    /// <summary>
    /// Keeps on a layer's part how it was divided (its PartSplitInfo, as XML in its storage).
    /// </summary>
    public class PartSplitInfoProvider
    {
        private static readonly Guid SchemaGuid = new Guid("5B0E3C52-8F0A-4C63-9E4B-2D7A51C0F3A1");
        private const string FieldName = "PartSplitInfo";

        /// <summary>
        /// What the part keeps of its division; null where it keeps nothing.
        /// </summary>
        public PartSplitInfo Provide(Part part)
        {
            var schema = Schema.Lookup(SchemaGuid);
            var entity = schema == null || part == null ? null : part.GetEntity(schema);
            return entity != null && entity.IsValid()
                ? Serializer.DeserializeXmlUnchecked(entity.Get<string>(FieldName), typeof(PartSplitInfo)) as PartSplitInfo
                : null;
        }

        public void Persist(Part part, PartSplitInfo info)
        {
            var schema = Schema.Lookup(SchemaGuid);
            if (schema == null)
            {
                var builder = new SchemaBuilder(SchemaGuid);
                builder.SetSchemaName(FieldName);
                builder.AddSimpleField(FieldName, typeof(string));
                schema = builder.Finish();
            }
            var entity = new Entity(schema);
            entity.Set(FieldName, info.SerializeXml());
            part.SetEntity(entity);
        }
    }
}
