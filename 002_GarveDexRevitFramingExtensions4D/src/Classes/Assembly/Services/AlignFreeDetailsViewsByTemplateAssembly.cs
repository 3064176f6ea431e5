/*
 * Resizes a host's free detail views after their configured update. The updater first sets their
 * rotation, size and position. Then each view that matches one of the template assembly's host
 * views takes that view's crop box size, centred on its own centre. Where no template sheet or
 * assembly is found, only the updater's step happens.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using GarveDex.Revit.FramingExtensions4D.Classes.Assembly.Utils;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using GarveDex.Revit.FramingExtensions4D.Classes.Views.MakeshiftAssembly;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.Managers;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Assembly.Services
{
    /// <summary>
    /// Sets a host's free detail views by their configuration (rotation, size, position), then gives each the crop
    /// box size of the same free detail view of the template assembly (the assembly of the template sheet), where
    /// it has one.
    /// </summary>
    public class AlignFreeDetailsViewsByTemplateAssembly
    {
        private readonly DetailViewMakeshiftAssemblyUpdater _updater;

        public AlignFreeDetailsViewsByTemplateAssembly(DetailViewMakeshiftAssemblyUpdater updater)
        {
            _updater = updater;
        }

        public void UpdateViewSectionBoxSizePositionAndRotation(List<View> views, DefaultWorkShopmanager configuration, AssemblyViewConfig assemblyConfig, FramingHost framingHost)
        {
            // Runs first, so the resize below keeps the centre this step gives each view.
            _updater.UpdateViewSectionBoxSizePositionAndRotationInner(views, configuration, assemblyConfig, framingHost);

            var templateSheet = AlignViewsByTemplateAssembly.GetTemplateSheet(configuration, framingHost.Document);
            var templateAssembly = templateSheet == null ? null : framingHost.Document.GetElement(templateSheet.AssociatedAssemblyInstanceId);
            if (templateAssembly == null)
            {
                return;
            }

            // The views being aligned are left out so that a view can't match itself when the
            // host's own assembly is the template.
            var templateViews = DetailViewMakeshiftAssemblyUtils.GetHostViews(templateAssembly).Where(x => !views.Any(v => v.Id == x.Id)).ToList();
            foreach (var view in views)
            {
                var template = FramingAssemblyUtils.FindFramingViewEqualToView(templateViews, view);
                if (template != null)
                {
                    var cropBox = view.CropBox;
                    var center = cropBox.Transform.OfPoint((cropBox.Min + cropBox.Max) / 2);
                    var half = (template.CropBox.Max - template.CropBox.Min) / 2;
                    // Mapping the centre to model coordinates and back through the same transform
                    // gives the box centre. For example, with Min (0,0,0), Max (10,4,0) and a 6 by
                    // 2 template, half is (3,1,0), and the box runs from (2,1,0) to (8,3,0).
                    var centerInView = cropBox.Transform.Inverse.OfPoint(center);
                    cropBox.Min = centerInView - half;
                    cropBox.Max = centerInView + half;
                    // Setting the box back applies the new extents to the view.
                    view.CropBox = cropBox;
                }
            }
        }
    }
}
