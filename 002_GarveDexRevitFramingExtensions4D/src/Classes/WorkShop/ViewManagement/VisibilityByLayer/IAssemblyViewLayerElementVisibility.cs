/*
 * Declares a query that returns the elements to hide for a given assembly view configuration.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;


namespace GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.ViewManagement.VisibilityByLayer
{
    public interface IAssemblyViewLayerElementVisibility
    {
        List<Element> GetElementsToHide(AssemblyViewConfigItem config);
    }
}
