using GarveDex.CollectionExtensions;
using GarveDex.ElementUtils;
using GarveDex.ElementUtils.GeometryUtils;
using GarveDex.Geometry;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using GarveDex.GeometryAnalyzer.ValueObjects;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Parts.Dimensions
{
    public class PartGabaritSetter
    {
        /// <summary>
        /// Setting length and height of parts should be done before merge so that re-merge can use those parameters
        /// </summary>
        public void SetDimensions(List<Part> parts, FrameVectorBase fv)
        {
            if (parts != null)
            {
                parts.ForEachExt(part => SetDimensions(part, fv));
            }
        }

        public void SetDimensions(Part part, FrameVectorBase fv)
        {
            if (part != null && fv != null)
            {
                List<XYZ> allPoints = part.GetAllPointsInGeometry();
                double height = PointUtils.GetDimensionInVector(allPoints, fv.BottomToTop);
                double length = PointUtils.GetDimensionInVector(allPoints, fv.LeftToRight);

                part.SetParameterValue("Calculated Height", height);
                part.SetParameterValue("Calculated Length", length);
            }
        }
    }
}
