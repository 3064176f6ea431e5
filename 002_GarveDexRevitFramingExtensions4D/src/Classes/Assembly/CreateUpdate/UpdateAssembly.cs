using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using GarveDex.ElementUtils;
using GarveDex.Revit.FramingExtensions4D.Classes.Assembly.Utils;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using GarveDex.Revit.FramingExtensions4D.Classes.Selection;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.CustomViews;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.Managers;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.ViewManagement.VisibilityByLayer;
using GarveDex.Revit.FramingExtensions4D.Frame.Layers;
using GarveDex.Revit.FramingExtensions4D.Classes.Mark;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate
{
    /// <summary>
    /// The steps that make and update an assembly's views (and a host's free detail views) by the view configuration.
    /// </summary>
    public static class UpdateAssembly
    {
        /// <summary>
        /// The host's frames by the type of the layer each frames.
        /// </summary>
        public static Dictionary<FrameLayerType, List<TotalFrame>> GetLayerTypeToFramesBinding(WallAndFrames wallAndFrames)
        {
            return wallAndFrames.Frames.Where(x => x.LayerInfo?.MainLayer != null)
                .GroupBy(x => x.LayerInfo.MainLayer.FramingLayerType)
                .ToDictionary(x => x.Key, x => x.ToList());
        }

        /// <summary>
        /// Deletes the schedules among the views (they are made anew).
        /// </summary>
        public static void DeleteSchedules(List<View> views)
        {
            var schedules = views.OfType<ViewSchedule>().ToList();
            if (schedules.Count > 0)
            {
                schedules[0].Document.Delete(schedules.Select(x => x.Id).ToList());
                views.RemoveAll(x => x is ViewSchedule);
            }
        }

        /// <summary>
        /// Deletes the dimensions and tags drawn in the views.
        /// </summary>
        public static void DeleteDimensionsAndTags(List<View> views, Document doc)
        {
            var viewIds = views.Select(x => x.Id).ToList();
            var annotations = new FilteredElementCollector(doc).WhereElementIsNotElementType()
                .Where(x => (x is Dimension || x is IndependentTag) && viewIds.Contains(x.OwnerViewId))
                .Select(x => x.Id).ToList();
            if (annotations.Count > 0)
            {
                doc.Delete(annotations);
            }
        }

        /// <summary>
        /// Deletes the views that the configuration no longer makes (no item, or an item that is off or whose layer has
        /// no frames) and sets the others anew by their item.
        /// </summary>
        public static void DeleteNotNeededViewsUpdateExistingByConfig(ref List<View> views, AssemblyViewConfig conf, Dictionary<FrameLayerType, List<TotalFrame>> fltFrames, Document doc,
            WorkshopViewType workshopViewType, AssemblyInstance assembly, string viewNamePrefix, Action<AssemblyViewConfigItem, View, AssemblyViewConfig, bool> setViewByConfig)
        {
            var notNeeded = new List<View>();
            foreach (var view in views)
            {
                var item = conf.GetViewParameters(view);
                if (item == null || !item.IsCreateViewOrCreateFreeView(workshopViewType) || !FrameAssemblyUtilities.IsCreateView(item, fltFrames, workshopViewType))
                {
                    notNeeded.Add(view);
                }
                else
                {
                    setViewByConfig(item, view, conf, true);
                }
            }

            if (notNeeded.Count > 0)
            {
                doc.Delete(notNeeded.Select(x => x.Id).ToList());
                views = views.Except(notNeeded).ToList();
            }
        }

        /// <summary>
        /// Hides in each view the elements that its item's layer does not show.
        /// </summary>
        public static void ApplyVisibilityForViews(AssemblyAndFramesInAssembly layer, AssemblyViewConfig conf, Document doc, List<View> views)
        {
            var visibility = AssemblyViewLayerElementVisibilityFactory.Create(layer);
            foreach (var view in views)
            {
                var item = conf.GetViewParameters(view);
                var toHide = item == null ? new List<Element>() : visibility.GetElementsToHide(item);
                if (toHide.Count > 0)
                {
                    view.HideElements(toHide);
                }
            }
        }

        /// <summary>
        /// The assembly takes its host's mark.
        /// </summary>
        public static void SetAssemblyMarkParameters(AssemblyInstance assembly, FramingHost frameHost)
        {
            assembly.get_Parameter(BuiltInParameter.ALL_MODEL_MARK)?.Set(frameHost.DirectFrameHost.GetMark());
        }

        /// <summary>
        /// Places the assembly's views on each of its sheets where its template sheet has the same views.
        /// </summary>
        public static void ApplySheetTemplate(AssemblyInstance assembly, List<View> views, DefaultWorkShopmanager configuration)
        {
            foreach (var sheet in views.OfType<ViewSheet>())
            {
                var item = configuration.AssemblyViewsConfig.GetViewParameters(sheet);
                var template = item == null ? null : SheetTemplateDecorator.GetSheetTemplate(item, sheet.Document) as ViewSheet;
                foreach (var templateView in SheetUtilities.GetViewsOnSheet(template))
                {
                    var view = FramingAssemblyUtils.FindFramingViewEqualToView(views, templateView);
                    if (view != null && !(view is ViewSheet) && SheetUtilities.GetViewport(view, sheet) == null)
                    {
                        Viewport.Create(sheet.Document, sheet.Id, view.Id, SheetUtilities.GetViewport(templateView, template).GetBoxCenter());
                    }
                }
            }
        }

        /// <summary>
        /// Each schedule takes the view template of its item.
        /// </summary>
        public static void ApplyScheduleTemplate(AssemblyInstance assembly, List<View> schedules, AssemblyViewConfig conf)
        {
            foreach (var schedule in schedules)
            {
                var template = conf.GetViewParameters(schedule)?.ViewTemplate?.GetViewTemplate(schedule.Document);
                if (template != null)
                {
                    schedule.ViewTemplateId = template.Id;
                }
            }
        }

        /// <summary>
        /// Material takeoffs take their template as schedules do.
        /// </summary>
        public static void ApplyTakeOffTemplate(AssemblyInstance assembly, List<View> takeOffs, AssemblyViewConfig conf)
        {
            ApplyScheduleTemplate(assembly, takeOffs, conf);
        }

        /// <summary>
        /// The parts take the mark parameters given (their kind and layer).
        /// </summary>
        public static void SetPartsMarkParameters(FramingHost frameHost, List<Part> parts, string hostMark, StudMarkParameters markParameters, MarkConfig markConfig)
        {
            parts.ForEach(x => markParameters.Apply(x));
        }
    }
}
