// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
namespace Autodesk.Revit.DB.ExtensibleStorage
{
    public partial class FieldBuilder
    {
        internal FieldBuilder(Field field) { Field = field; }
        internal Field Field { get; }
        public string Documentation { get; private set; }

        public FieldBuilder SetDocumentation(string documentation)
        {
            Documentation = documentation;
            return this;
        }
    }
}
