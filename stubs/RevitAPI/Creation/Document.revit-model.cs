// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
namespace Autodesk.Revit.Creation
{
    // Declared by revit-views; revit-model gives it the model document it creates elements in (DB.Document.Create).
    public partial class Document
    {
        internal Document(Autodesk.Revit.DB.Document document) { Model = document; }

        /// <summary>The document whose Create this is; new elements go there.</summary>
        internal Autodesk.Revit.DB.Document Model { get; }
    }
}
