using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using GarveDex.ElementUtils;
using GarveDex.Revit.FramingExtensions4D.Classes.Assembly.Utils;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.Managers;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.ViewManagement._3DViewOrientationSync;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Assembly.Services
{
    /// <summary>
    /// Aligns a new assembly's views by the template assembly (the assembly of the configuration's template sheet):
    /// each view gets the crop box size of the same view of the template's assembly and lies where that view lies
    /// to its assembly; 3D views take the template's orientation where the configuration asks for it.
    /// </summary>
    public class AlignViewsByTemplateAssembly
    {
        public void Align(List<View> views, DefaultWorkShopmanager configuration, AssemblyInstance assembly)
        {
            var templateSheet = GetTemplateSheet(configuration, assembly.Document);
            var templateAssembly = templateSheet == null ? null : assembly.Document.GetElement(templateSheet.AssociatedAssemblyInstanceId) as AssemblyInstance;
            if (templateAssembly == null || templateAssembly.Id == assembly.Id)
            {
                return;
            }

            var templateViews = CollectorUtils.GetAllAssemblyViews(templateAssembly).ToList();
            var toThisAssembly = assembly.GetTransform().Multiply(templateAssembly.GetTransform().Inverse);
            foreach (var view in views.Where(x => !(x is ViewSheet) && !(x is ViewSchedule) && !(x is View3D)))
            {
                var template = FramingAssemblyUtils.FindFramingViewEqualToView(templateViews, view);
                if (template != null)
                {
                    CopyCrop(view, template, toThisAssembly);
                }
            }

            if (configuration.AssemblyViewsConfig.Sync3DViewsOrientationFromTemplate)
            {
                new AssembliesView3DApplyTemplate(assembly, views, templateSheet).ApplyView3DTemplates();
            }
        }

        /// <summary>
        /// The template sheet of the configuration's sheet item; null where it has none.
        /// </summary>
        public static ViewSheet GetTemplateSheet(DefaultWorkShopmanager configuration, Document doc)
        {
            var sheetItem = configuration?.AssemblyViewsConfig?.SheetConfig;
            return sheetItem == null ? null : SheetTemplateDecorator.GetSheetTemplate(sheetItem, doc) as ViewSheet;
        }

        /// <summary>
        /// The view takes the template view's crop box size, its centre carried to where the template's lies
        /// (<paramref name="toView"/> takes the template's place to the view's).
        /// </summary>
        public static void CopyCrop(View view, View template, Transform toView)
        {
            var cropBox = view.CropBox;
            var templateBox = template.CropBox;
            if (cropBox == null || templateBox == null)
            {
                return;
            }

            cropBox.Min = templateBox.Min;
            cropBox.Max = templateBox.Max;
            view.CropBox = cropBox;

            var templateCenter = toView.OfPoint(templateBox.Transform.OfPoint((templateBox.Min + templateBox.Max) / 2));
            var center = cropBox.Transform.OfPoint((cropBox.Min + cropBox.Max) / 2);
            ElementTransformUtils.MoveElement(view.Document, ViewUtils.GetViewer(view).Id, templateCenter - center);
        }
    }
}
