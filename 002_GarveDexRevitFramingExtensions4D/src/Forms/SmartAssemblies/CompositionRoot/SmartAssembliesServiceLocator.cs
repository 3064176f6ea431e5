/*
 * Builds the element-picking filters. Creating assemblies combines a
 * SmartAssemblySelectionFilter(false) and a NotZaltezaAssemblySelectionFilter in a
 * LogicalOrSelectionFilter, while updating uses SmartAssemblySelectionFilter(true) alone. Each
 * call returns new instances.
 */
using Autodesk.Revit.UI.Selection;
using GarveDex.ElementUtils.SelectionFilter;
using GarveDex.Revit.FramingExtensions4D.Forms.SmartAssemblies.ExternalAssemblyToSmartAssembly.Filter;
using GarveDex.Revit.FramingExtensions4D.Forms.SmartAssemblies.Selection;

namespace GarveDex.Revit.FramingExtensions4D.Forms.SmartAssemblies.CompositionRoot;

public class SmartAssembliesServiceLocator
{
    public static ISelectionFilter GetCreateAssembliesSelectionFilter()
    {
        return new LogicalOrSelectionFilter(new ISelectionFilter[]
        {
            new SmartAssemblySelectionFilter(false), new NotZaltezaAssemblySelectionFilter()
        });
    }

    public static ISelectionFilter GetUpdateAssembliesSelectionFilter()
    {
        return new SmartAssemblySelectionFilter(true);
    }
}
