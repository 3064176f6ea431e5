/*
 * Defines and finds the extensible storage schema that stores makeshift assembly info on elements,
 * which has one publicly readable and writable string-to-string map field. Lookup and creation
 * both key on the GUID.
 */
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.DB;
using System;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Views.MakeshiftAssembly
{
    public static class MakeshiftAssemblyIdentityPersistance
    {
        //CORE INFO 
        //If schema is changed guid should be changed. Otherwise there will be an error by loading the same schema with diferent structur.

        private static Guid _schemaGuid = new Guid("FAFD3B95-93D0-4B36-AA2A-51E04A5C4917");
        private static string _schemaName = "t4r_MakeshiftAssemblyInfo";
        private static string _documentation = "Schema for view sections created with t4r tools.";
        private static string _fieldName = "Info";


        public static string FieldName
        {
            get { return _fieldName; }
        }


        /// <summary>
        /// Setting this redirects every later lookup and creation to a different schema.
        /// </summary>
        public static Guid SchemaGuid
        {
            get { return _schemaGuid; }
            set { _schemaGuid = value; }
        }


        /// <summary>
        /// Builds a schema with a single map field that any add-in can read and write; Finish
        /// registers it, so this is only called after Lookup has returned null.
        /// </summary>
        private static Schema CreateSchema()
        {
            SchemaBuilder builder = new SchemaBuilder(_schemaGuid);
            builder.SetReadAccessLevel(AccessLevel.Public);
            builder.SetWriteAccessLevel(AccessLevel.Public);
            builder.SetVendorId("NORSATIA");
            builder.SetSchemaName(_schemaName);
            if (_documentation != null)
            {
                builder.SetDocumentation(_documentation);
            }

            builder.AddMapField(_fieldName, typeof(String), typeof(String)).SetDocumentation(_documentation);

            return builder.Finish();
        }




        /// <summary>
        /// Returns null when no schema with this GUID is registered in the session or when the
        /// lookup throws.
        /// </summary>
        public static Schema GetSchema()
        {
            try
            {
                return Schema.Lookup(_schemaGuid);
            }
            catch { }

            return null;

        }

        public static Schema GetOrCreateSchema()
        {
            try
            {
                Schema schema = Schema.Lookup(_schemaGuid);
                if (schema == null)
                {
                    schema = CreateSchema();
                }


                return schema;
            }
            catch { };

            return null;
        }





    }
}
