// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
namespace Autodesk.Revit.DB
{
    public partial class Document
    {
        /// <summary>Stand-in: a document of the run has no file to close; it answers that it closed.</summary>
        public bool Close(bool saveModified) => true;

        /// <summary>The parameters that the document binds to categories.</summary>
        public BindingMap ParameterBindings { get; } = new BindingMap();
    }
}
