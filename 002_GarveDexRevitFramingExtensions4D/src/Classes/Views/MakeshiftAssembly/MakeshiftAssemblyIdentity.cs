/*
 * Wraps a single uid string and stores it on a Revit element as XML, under one key of the string
 * map field defined by MakeshiftAssemblyIdentityPersistance; GetPersisted reads that key back and
 * deserializes it. Writes create the schema when it is missing, while reads only look it up, so
 * reading never registers a schema.
 */
using System.Collections.Generic;
using GarveDex.Revit.Extentions.Utilities;
using GarveDex.Utilities.SerializationUtils;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.DB;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Views.MakeshiftAssembly
{
    public class MakeshiftAssemblyIdentity
    {
        private string _uid;

        public string Uid
        {
            get { return _uid; }
            set { _uid = value; }
        }

        public MakeshiftAssemblyIdentity()
        {
        }

        public MakeshiftAssemblyIdentity(string uid)
        {
            this._uid = uid;

        }

        /// <summary>
        /// Reuses the element's existing entity and map when present, so other keys in the map
        /// survive, and overwrites or adds only the entry keyed by the field name. Setting the
        /// entity changes the element, so this must run inside an open transaction; any failure is
        /// swallowed and nothing is stored.
        /// </summary>
        public void PersistOn(Element element)
        {
            try
            {
                Schema schema = MakeshiftAssemblyIdentityPersistance.GetOrCreateSchema();
                if (schema != null)
                {
                    Entity entity = new Entity(schema);
                    //persist on element
                    Entity elementEntity = element.GetEntity(schema);
                    IDictionary<string, string> map = new Dictionary<string, string>();
                    Field field = schema.GetField(MakeshiftAssemblyIdentityPersistance.FieldName);

                    if (elementEntity.IsValid())
                    {
                        entity = elementEntity;
                        map = entity.Get<IDictionary<string, string>>(field);
                    }

                    if (map.ContainsKey(MakeshiftAssemblyIdentityPersistance.FieldName))
                    {
                        map[MakeshiftAssemblyIdentityPersistance.FieldName] = GarveDex.Utilities.SerializationUtils.Serializer.SerializeXml(this);
                    }
                    else
                    {
                        map.Add(MakeshiftAssemblyIdentityPersistance.FieldName, GarveDex.Utilities.SerializationUtils.Serializer.SerializeXml(this));
                    }


                    entity.Set<IDictionary<string, string>>(field, map);
                    element.SetEntity(entity);


                }
            }
            catch { }
        }


        /// <summary>
        /// Returns null when the element is null, the schema is not registered, the element has no
        /// entity, the key is missing or the XML does not deserialize; each of these errors is
        /// swallowed.
        /// </summary>
        public static MakeshiftAssemblyIdentity GetPersisted(Element element)
        {
            MakeshiftAssemblyIdentity returnValue = null;
            try
            {
                if (element != null)
                {
                    Schema schema = MakeshiftAssemblyIdentityPersistance.GetSchema();
                    if (schema != null)
                    {
                        Entity entity = element.GetEntity(schema);
                        if (entity != null && entity.IsValid())
                        {
                            IDictionary<string, string> metaDataXmlMap = entity.Get<IDictionary<string, string>>(MakeshiftAssemblyIdentityPersistance.FieldName);
                            try
                            {
                                returnValue = GarveDex.Utilities.SerializationUtils.Serializer.DeserializeXml(metaDataXmlMap[MakeshiftAssemblyIdentityPersistance.FieldName], typeof(MakeshiftAssemblyIdentity), true) as MakeshiftAssemblyIdentity;
                            }
                            catch { }

                        }
                    }
                }
            }
            catch { }
            return returnValue;
        }

    }
}
