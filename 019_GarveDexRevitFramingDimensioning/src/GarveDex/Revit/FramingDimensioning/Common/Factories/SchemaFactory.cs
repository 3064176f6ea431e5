using System;
using System.Security.Cryptography;
using System.Text;
using Autodesk.Revit.DB.ExtensibleStorage;
using GarveDex.Common.ValueProviders.Interfaces;
using GarveDex.ElementUtils.ExtensibleStorageUtils;

namespace GarveDex.Revit.FramingDimensioning.Common.Factories
{
    /// <summary>
    /// The schema of a name, with one text field: its guid follows from the name, so every session finds the same one.
    /// </summary>
    public class SchemaFactory : IProvider<Schema>
    {
        public const string FieldName = "Items";

        private readonly string _name;

        public SchemaFactory(string name)
        {
            _name = name;
        }

        public Schema Provide()
        {
            using (var md5 = MD5.Create())
            {
                var guid = new Guid(md5.ComputeHash(Encoding.UTF8.GetBytes("GarveDex.FramingDimensioning." + _name)));
                return SchemaUtils.GetOrCreateSchema(_name, guid, FieldName, _name);
            }
        }
    }
}
