// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
namespace Autodesk.Revit.DB.ExtensibleStorage
{
    public partial class FieldBuilder
    {
        internal FieldBuilder(Field field) { Field = field; }
        internal Field Field { get; }
        /// <summary>The stand-in keeps no documentation.</summary>
        public FieldBuilder SetDocumentation(string documentation) => this;
    }
}
