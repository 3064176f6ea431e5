using Autodesk.Revit.DB;

namespace GarveDex.Geometry
{
    public static partial class GeometryObjectUtils
    {
        /// <summary>
        /// The element's geometry read with the options (new ones when none are given) set as asked; the detail
        /// level applies when the options name no view, a view given replaces theirs.
        /// </summary>
        public static GeometryElement GetGeometryElement(Element element, Options options, bool computeReferences, bool includeNonVisibleObjects, ViewDetailLevel detailLevel, View view)
        {
            options ??= new Options();
            options.ComputeReferences = computeReferences;
            options.IncludeNonVisibleObjects = includeNonVisibleObjects;
            if (view != null)
            {
                options.View = view;
            }

            if (options.View == null)
            {
                options.DetailLevel = detailLevel;
            }

            return element.get_Geometry(options);
        }
    }
}
