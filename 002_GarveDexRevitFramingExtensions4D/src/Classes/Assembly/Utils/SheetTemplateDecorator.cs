using Autodesk.Revit.DB;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.SmartViews;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Assembly.Utils
{
    public static class SheetTemplateDecorator
    {
        /// <summary>
        /// The template sheet of a sheet item: the sheet its template names in the document; null where the
        /// template is no sheet.
        /// </summary>
        public static View GetSheetTemplate(IViewConfigItem configItem, Document doc)
        {
            return configItem.ViewTemplate?.GetViewTemplate(doc) as ViewSheet;
        }
    }
}
