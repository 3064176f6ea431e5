using System.Collections.Generic;
using Autodesk.Revit.DB;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.CustomViews;
using GarveDex.Revit.FramingExtensions4D.Frame.Layers;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Assembly
{
    /// <summary>
    /// Views and parts of the framing tool's assemblies.
    /// </summary>
    public static partial class FrameAssemblyUtilities
    {
        /// <summary>
        /// The schedule of the assembly's frame host (wall, floor or roof, by the running tool) that the view
        /// configuration asks for.
        /// </summary>
        public static View CreateSingleSchedule(Document doc, ElementId assemblyId, AssemblyViewConfigItem config)
        {
            return AssemblyViewUtils.CreateSingleCategorySchedule(doc, assemblyId, Category.GetCategory(doc, GLOBAL_STATE.GetBuiltinCategoryOfTool()).Id);
        }

        /// <summary>
        /// Whether the item's view is made for the host: a section view shows one layer and is made only where the
        /// host has frames of that layer; other views (schedules, sheets, 3D) always.
        /// </summary>
        public static bool IsCreateView(AssemblyViewConfigItem item, Dictionary<FrameLayerType, List<TotalFrame>> fltFrames, WorkshopViewType workshopViewType)
        {
            if (fltFrames == null || !AssemblyViewTypeUtiltes.IsSectionView(item.AssemblieViewType))
            {
                return true;
            }

            return fltFrames.TryGetValue(item.LayerType, out var frames) && frames.Count > 0;
        }

        /// <summary>
        /// The view's crop box takes the size of the view chosen in its crop settings (by id); none chosen ("-1") or
        /// no such view leaves it.
        /// </summary>
        public static void ChangeCropBoxMinMax(string cropSettingsViewId, View view)
        {
            if (!long.TryParse(cropSettingsViewId, out var id) || id < 0 || view?.CropBox == null)
            {
                return;
            }

            var settingsView = view.Document.GetElement(new ElementId(id)) as View;
            if (settingsView?.CropBox == null || settingsView.Id == view.Id)
            {
                return;
            }

            var cropBox = view.CropBox;
            cropBox.Min = settingsView.CropBox.Min;
            cropBox.Max = settingsView.CropBox.Max;
            view.CropBox = cropBox;
        }
    }
}
