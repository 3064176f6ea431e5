/*
 * Returns the assembly instances the user has already selected, or asks the user to pick one when
 * the selection holds none.
 */
using GarveDex.ElementUtils;
using GarveDex.Revit.FramingExtensions4D.Classes.Selection;
using GarveDex.Revit.FramingExtensions4D.Classes.Selection.Filters.Assembly;
using GarveDex.Revit.FramingExtensions4D.Forms.SmartAssemblies.CompositionRoot;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Ac.Mui;
using System.Collections.Generic;
using System.Linq;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Assembly;

public static class SmartAssemblySelectionManager
{
    #region Public Methods

    /// <summary>
    /// Never returns null: a cancelled prompt or any exception leaves an empty list.
    /// </summary>
    public static List<Autodesk.Revit.DB.AssemblyInstance> GetSelectedOrPrompt(UIDocument uiDoc, string message = "",
        bool prompt = true, bool clearSelection = true, bool isFramingAssembly=false)
    {
        var assemblies = new List<AssemblyInstance>();
        try
        {
            // A blank message is replaced by a localized default prompt.
            if (string.IsNullOrWhiteSpace(message))
            {
                message = Localization.GetString("messageSlectAssemblyToUpdate");
            }

            // isFramingAssembly chooses between the framing-assembly filter and the one from the
            // service locator, and the same filter screens both the current selection and the
            // prompt.
            var assemblySelectionFilter = isFramingAssembly ? new FramingAssemblySelectionFilter(false) :SmartAssembliesServiceLocator.GetCreateAssembliesSelectionFilter(); 

            var elements = uiDoc.GetElementsFromSelection(assemblySelectionFilter);
            if (elements != null && elements.Count > 0)
            {
                // The existing selection wins, and Cast relies on the filter having passed only
                // AssemblyInstance elements.
                assemblies = elements.Cast<AssemblyInstance>().ToList();
            }
            else if (prompt)
            {
                // Asks for a single element and passes clearSelection through to the prompt.
                var assembly = uiDoc.PromptUserToSelectInModel(ObjectType.Element, assemblySelectionFilter,
                    message, clearSelection);
                if (assembly != null)
                {
                    assemblies.Add(assembly as Autodesk.Revit.DB.AssemblyInstance);
                }
            }
        }
        catch
        {
        }

        return assemblies;
    }

    #endregion
}
