/*
 * Defines a single-method contract that maps a Revit element to a string.
 */
using Autodesk.Revit.DB;

namespace GarveDex.Revit.Extentions.Common.Controls.SortMarkClasses.Controllers
{
    public interface ISMGravityPointCalculator
    {
        string Compute(Element e);
    }
}
