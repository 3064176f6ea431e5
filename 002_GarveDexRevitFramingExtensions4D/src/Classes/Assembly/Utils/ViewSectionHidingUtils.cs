using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using GarveDex.ElementUtils;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.ViewManagement.VisibilityByLayer;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Assembly.Utils
{
    public static partial class ViewSectionHidingUtils
    {
        /// <summary>
        /// The elements that stand for the section view in the model (its viewers, of its name); the view itself
        /// where the document holds none, as moving the view then moves its frame.
        /// </summary>
        public static List<Element> GetAllViewersFromView(View view)
        {
            var viewers = new FilteredElementCollector(view.Document).OfCategory(BuiltInCategory.OST_Viewers)
                .Where(e => e.Name == view.Name)
                .ToList();
            return viewers.Count > 0 ? viewers : new List<Element> { view };
        }

        /// <summary>
        /// In each view of the assemblies: the other views' marks hidden where its item does not show views, and the
        /// elements its layer does not show hidden.
        /// </summary>
        public static void HideViewsInAllAssemblyViews(Document doc, List<ElementId> assemblyIds, AssemblyViewConfig config, IAssemblyViewLayerElementVisibility visibility)
        {
            foreach (var assembly in assemblyIds.Select(doc.GetElement).OfType<AssemblyInstance>())
            {
                var views = CollectorUtils.GetAllAssemblyViews(assembly).ToList();
                HideViewsInViews(views, config);
                foreach (var view in views)
                {
                    var item = config.GetViewParameters(view);
                    var toHide = item == null ? new List<Element>() : visibility.GetElementsToHide(item);
                    if (toHide.Count > 0)
                    {
                        view.HideElements(toHide);
                    }
                }
            }
        }

        /// <summary>
        /// Hides the other views' marks in each view whose item does not show views.
        /// </summary>
        public static void HideViewsInViews(List<View> views, AssemblyViewConfig config)
        {
            foreach (var view in views.Where(v => config.GetViewParameters(v)?.ViewsAreVisible == false))
            {
                AssemblyViewConfigItem.HideViewsOnView(view);
            }
        }
    }
}
