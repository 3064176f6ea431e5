// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
namespace Autodesk.Revit.DB
{
    public partial class TextNote
    {
        /// <summary>Stand-in: settable; the width of the note on paper.</summary>
        public double Width { get; set; }
    }
}
