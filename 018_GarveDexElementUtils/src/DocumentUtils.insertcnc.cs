using Autodesk.Revit.DB;

namespace GarveDex.ElementUtils
{
    public static partial class DocumentUtils
    {
        /// <summary>
        /// The unit system the document shows values in; metric when there is no document.
        /// </summary>
        public static DisplayUnit GetDocumentDisplayUnits(this Document doc)
        {
            return doc?.DisplayUnitSystem ?? DisplayUnit.METRIC;
        }
    }
}
