/*
 * Supplies a Revit View on request through GetView, with no arguments.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Service.Interfaces
{
    public interface IViewProvider
    {
        View GetView();
    }
}
