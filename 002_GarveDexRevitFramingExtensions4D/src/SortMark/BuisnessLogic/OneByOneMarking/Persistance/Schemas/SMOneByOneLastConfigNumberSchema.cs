/*
 * Stores SMOneByOneLastConfigNumber records as XML strings in Revit extensible storage, one
 * DataStorage element per saved record, and reads them back. GetOrCreateSchema builds the Schema
 * from the four identity properties, so these must be set, as the static factory does, before any
 * other call. Save and DeleteAllFrom change the document and so need an open transaction.
 * GetSMOneByOneLastConfigByConfig finds the record for a configuration or creates an unsaved one.
 */
using GarveDex.ElementUtils;
using GarveDex.ElementUtils.ExtensibleStorageUtils;
using GarveDex.ElementUtils.PersistanceUtils;
using GarveDex.Revit.Extentions.Common.Controls.SortMarkClasses.Config;
using GarveDex.Revit.FramingExtensions4D.SortMark.BuisnessLogic.OneByOneMarking.Persistance;
using GarveDex.Revit.UnitUtilities;
using GarveDex.Utilities;
using GarveDex.Utilities.SerializationUtils;

using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;

using System;
using System.Collections.Generic;

namespace GarveDex.Revit.FramingExtensions4D.SortMark.BuisnessLogic.OneByOneMarking.Persistance.Schemas
{
    public class SMOneByOneLastConfigNumberSchema
    {

        public Guid SchemaGuid { get; set; }
        public string SchemaName { get; set; }

        public string Documentation { get; set; }

        public string FieldName { get; set; }

        public Schema GetOrCreateSchema()
        {
            return
                   SchemaUtils.GetOrCreateSchema(
                       SchemaName,
                       SchemaGuid,
                       FieldName,
                       Documentation
                       );
        }

        /// <summary>
        /// Removing existing records first makes a save replace the configuration's record instead
        /// of adding another. Failures in the removal are swallowed, though, so duplicates can
        /// remain, and lookups then take whichever one is found first.
        /// </summary>
        public void Save(Document doc, SMOneByOneLastConfigNumber info)
        {
            this.DeleteAllFrom(doc, info.ConfigurationGUID);

            var storage = DataStorage.Create(doc);

            var entity = new Entity(this.GetOrCreateSchema());
            entity.Set(FieldName, Serializer.SerializeXml(info));

            storage.SetEntity(entity);
        }

        /// <summary>
        /// Matching storages are gathered by UniqueId and deleted after the loop, so the collector
        /// is not iterated while the document changes. A storage that fails to read is skipped, and
        /// any other failure is silently ignored.
        /// </summary>
        public void DeleteAllFrom(Document doc, string configurationGuid)
        {
            try
            {
                var schema = GetOrCreateSchema();
                var collector = new FilteredElementCollector(doc);
                var storagesCollector = collector.OfClass(typeof(DataStorage));
                var storagesIds = new List<string>();
                foreach (DataStorage storage in storagesCollector)
                {
                    try
                    {
                        var e = storage.GetEntity(schema);
                        // Skips DataStorage elements that carry no valid entity of this schema,
                        // such as those used by other schemas.
                        if (e == null || (e != null && !e.IsValid()))
                        {
                            continue;
                        }
                        var info = Serializer.DeserializeXml(e.Get<string>(FieldName).ToString(), typeof(SMOneByOneLastConfigNumber), true) as SMOneByOneLastConfigNumber;
                        if (info != null)
                        {
                            if (info.ConfigurationGUID == configurationGuid)
                            {
                                storagesIds.Add(storage.UniqueId);
                            }
                        }

                    }
                    catch { }
                }

                if (!CollectionUtils.IsNullOrEmptyIList(storagesIds))
                {
                    doc.DeleteElements(storagesIds);
                }
            }
            catch { }
        }

        /// <summary>
        /// Never returns null: entries that fail to deserialize are left out, and an exception
        /// returns whatever was collected so far, possibly an empty list.
        /// </summary>
        public List<SMOneByOneLastConfigNumber> GetAll(Document doc)
        {
            var list = new List<SMOneByOneLastConfigNumber>();

            try
            {
                var entities = DataStorageUtils.GetSchemaEntities(doc, this.GetOrCreateSchema());

                if (!entities.IsNullOrEmptyIList())
                {
                    for (int i = 0; i < entities.Count; i++)
                    {
                        var e = entities[i];
                        if (e != null && e.IsValid())
                        {
                            var info = Serializer.DeserializeXml(e.Get<string>(FieldName).ToString(), typeof(SMOneByOneLastConfigNumber), true) as SMOneByOneLastConfigNumber;
                            if (info != null)
                            {
                                list.Add(info);
                            }

                        }
                    }
                }
            }
            catch { }


            return list;
        }


        /// <summary>
        /// Takes the first record whose ConfigurationGUID matches the config. With initIfNull
        /// (default true), a missing record becomes a new unsaved one with empty LastNumbers; with
        /// false, the result is null.
        /// </summary>
        public static SMOneByOneLastConfigNumber GetSMOneByOneLastConfigByConfig(Document doc, SMConfig config, bool initIfNull = true)
        {
            SMOneByOneLastConfigNumber info = null;
            var schema = SMOneByOneLastConfigNumberSchema.CreateSMOneByOneLastConfigNumberSchema();

            var configs = schema.GetAll(doc);
            if (!configs.IsNullOrEmptyIList())
            {
                info = configs.Find(x => x.ConfigurationGUID == config.ConfigurationGUID);

            }
            if (info == null & initIfNull)
            {
                info = new SMOneByOneLastConfigNumber() { ConfigurationGUID = config.ConfigurationGUID };
            }

            return info;
        }

        /// <summary>
        /// These fixed identity values must stay the same for records to be read back; a different
        /// GUID would make GetAll find none of the earlier ones.
        /// </summary>
        public static SMOneByOneLastConfigNumberSchema CreateSMOneByOneLastConfigNumberSchema()
        {
            return new SMOneByOneLastConfigNumberSchema
            {
                SchemaGuid = new Guid("14F0F96C-CF40-4E93-AE97-09614487EB5F"),
                SchemaName = "Tools4Revit_SMOneByOneConfigNumberSchema",
                Documentation = "Schema for Sort Mark one by one marking",
                FieldName = "SMOneByOneConfigNumberInfo"
            };
        }

    }


}
