using Autodesk.Revit.DB;
using GarveDex.ElementUtils.GeometryUtils;

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.DTOs
{
    /// <summary>
    /// The outline of a measured object in a view: its points farthest left, right, down and up.
    /// </summary>
    public class GabaritOfMeasuredObject
    {
        /// <param name="lengthCurve">The object's extent from left to right.</param>
        /// <param name="widthCurve">The object's extent from bottom to top.</param>
        public GabaritOfMeasuredObject(Line lengthCurve, Line widthCurve)
        {
            Left = lengthCurve.GetEndPoint(0);
            Right = lengthCurve.GetEndPoint(1);
            Bottom = widthCurve.GetEndPoint(0);
            Top = widthCurve.GetEndPoint(1);
        }

        public GabaritOfMeasuredObject(MostDistantPointsInView points)
        {
            Left = points.Left;
            Right = points.Right;
            Bottom = points.Bottom;
            Top = points.Top;
        }

        public XYZ Left { get; }

        public XYZ Right { get; }

        public XYZ Bottom { get; }

        public XYZ Top { get; }
    }
}
