/*
 * Lists the document's legend views as picker choices, sorted by name. When asked, a "no template"
 * entry with no element and the invalid id goes in front.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.VM
{
    /// <summary>
    /// The legend views of the document, placed on the sheets of an assembly.
    /// </summary>
    public static class LegendConfigItem
    {
        public static List<ElementAndIdAndName> GetAllLegendsInProject(Document doc, bool addNoTemplate)
        {
            // Legend views that are view templates are left out.
            List<ElementAndIdAndName> legends = new FilteredElementCollector(doc).OfClass(typeof(View)).Cast<View>()
                .Where(x => x.ViewType == ViewType.Legend && !x.IsTemplate)
                .Select(x => new ElementAndIdAndName(x))
                .OrderBy(x => x.Name)
                .ToList();
            if (addNoTemplate)
            {
                // Inserted after sorting, so this entry always stays first whatever the legend
                // names are.
                legends.Insert(0, new ElementAndIdAndName(null, ElementId.InvalidElementId, Ac.Mui.Localization.GetString("globalCaptionNoTemplate", "-- No Template --")));
            }
            return legends;
        }
    }
}
