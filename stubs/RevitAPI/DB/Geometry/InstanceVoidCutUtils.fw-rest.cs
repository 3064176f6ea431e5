// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
using System.Linq;

namespace Autodesk.Revit.DB
{
    public static partial class InstanceVoidCutUtils
    {
        /// <summary>Whether the element is an instance whose void cuts elements of its document.</summary>
        public static bool IsVoidInstanceCuttingElement(Element element) =>
            element is FamilyInstance && element.Document != null && element.Document.VoidCuts.Any(cut => cut.Cutting.Id == element.Id);
    }
}
