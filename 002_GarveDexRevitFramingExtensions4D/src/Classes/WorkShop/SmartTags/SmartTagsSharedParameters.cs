using Autodesk.Revit.DB;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.ExtendedData;

namespace GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags
{
    /// <summary>
    /// The storage that keeps a view's smart view and tagging data (the workshop extended data), made before the
    /// data is written on a view of the document.
    /// </summary>
    public static class SmartTagsSharedParameters
    {
        public static void Create(Document doc)
        {
            ExtendedDataPersistance.CreateSchema();
        }
    }
}
