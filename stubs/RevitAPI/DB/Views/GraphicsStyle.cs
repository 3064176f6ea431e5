// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
namespace Autodesk.Revit.DB
{
    public class GraphicsStyle : Element
    {
        /// <summary>Stand-in: settable; the (sub)category whose style this is.</summary>
        public Category GraphicsStyleCategory { get; set; }
    }
}
