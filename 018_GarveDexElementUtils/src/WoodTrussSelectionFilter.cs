using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI.Selection;

namespace GarveDex.ElementUtils
{
    /// <summary>
    /// Lets the user pick trusses that are not metal ones.
    /// </summary>
    public class WoodTrussSelectionFilter : ISelectionFilter
    {
        public bool AllowElement(Element elem)
        {
            return elem is Truss truss && !TrussUtils.IsMetalTrussByMetalTrussParam(truss.TrussType);
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
}
