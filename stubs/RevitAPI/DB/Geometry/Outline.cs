// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
using System;

namespace Autodesk.Revit.DB
{
    /// <summary>An axis-aligned box in model coordinates.</summary>
    public class Outline
    {
        public Outline(XYZ minimumPoint, XYZ maximumPoint)
        {
            MinimumPoint = minimumPoint;
            MaximumPoint = maximumPoint;
        }

        public XYZ MinimumPoint { get; set; }
        public XYZ MaximumPoint { get; set; }

        public bool IsEmpty => MinimumPoint.X > MaximumPoint.X || MinimumPoint.Y > MaximumPoint.Y || MinimumPoint.Z > MaximumPoint.Z;

        /// <summary>True when the boxes, each grown by tolerance, share a point.</summary>
        public bool Intersects(Outline outline, double tolerance)
        {
            for (int i = 0; i < 3; i++)
                if (MinimumPoint[i] > outline.MaximumPoint[i] + tolerance || outline.MinimumPoint[i] > MaximumPoint[i] + tolerance)
                    return false;
            return true;
        }

        public bool Contains(XYZ point, double tolerance)
        {
            for (int i = 0; i < 3; i++)
                if (point[i] < MinimumPoint[i] - tolerance || point[i] > MaximumPoint[i] + tolerance)
                    return false;
            return true;
        }

        public void AddPoint(XYZ point)
        {
            MinimumPoint = new XYZ(Math.Min(MinimumPoint.X, point.X), Math.Min(MinimumPoint.Y, point.Y), Math.Min(MinimumPoint.Z, point.Z));
            MaximumPoint = new XYZ(Math.Max(MaximumPoint.X, point.X), Math.Max(MaximumPoint.Y, point.Y), Math.Max(MaximumPoint.Z, point.Z));
        }

        public Outline(Outline outline) : this(outline.MinimumPoint, outline.MaximumPoint)
        {
        }
    }
}
