// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
using System;

namespace Autodesk.Revit.DB.ExtensibleStorage
{
    public partial class SchemaBuilder
    {
        public FieldBuilder AddSimpleField(string fieldName, Type fieldType)
        {
            var builder = new FieldBuilder(new Field(fieldName, fieldType, null));
            _fields.Add(builder);
            return builder;
        }
    }
}
