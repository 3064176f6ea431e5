using Autodesk.Revit.DB;

namespace GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.ExtendedData
{
    /// <summary>
    /// The storage that keeps an assembly view's data (the workshop extended data), made before the data is
    /// written on a view of the document.
    /// </summary>
    public static class AssemblyViewSharedParameters
    {
        public static void Create(Document doc)
        {
            ExtendedDataPersistance.CreateSchema();
        }
    }
}
