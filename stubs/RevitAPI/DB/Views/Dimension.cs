// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
using System;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// A linear dimension in a view: its references and its line, an unbound line through the first reference.
    /// Where the references carry geometry (a planar face, plane, edge, curve or point), the value of each segment
    /// is the distance between neighbouring references along the line; otherwise the values are unknown (null).
    /// </summary>
    public partial class Dimension : Element
    {
        internal Dimension(View view, Line line, ReferenceArray references)
        {
            foreach (Reference reference in references) References.Append(reference);
            OwnerViewId = view.Id;
            var direction = line.Direction.Normalize();
            var first = references.Size > 0 ? references[0]?.GetPoint() : null;
            var origin = first == null ? line.Origin : line.Origin.Add(direction.Multiply(first.Subtract(line.Origin).DotProduct(direction)));
            Location = new LocationCurve(Line.CreateUnbound(origin, direction));
        }

        public View View => Document?.GetElement(OwnerViewId) as View;

        public Curve Curve => ((LocationCurve)Location).Curve;

        public ReferenceArray References { get; } = new ReferenceArray();

        public DimensionType DimensionType => Document?.GetElement(GetTypeId()) as DimensionType;

        /// <summary>A dimension of two references has one value and no segments; one of more has a segment between each two.</summary>
        public int NumberOfSegments => References.Size > 2 ? References.Size - 1 : 0;

        private DimensionSegmentArray _segments;

        public DimensionSegmentArray Segments
        {
            get
            {
                if (_segments != null) return _segments;
                _segments = new DimensionSegmentArray();
                for (int i = 0; i < NumberOfSegments; i++) _segments.Append(new DimensionSegment(this, i));
                return _segments;
            }
        }

        public double? Value => NumberOfSegments == 0 ? Span(0, References.Size - 1) : null;

        public XYZ Origin => Middle(0, References.Size - 1) ?? ((Line)Curve).Origin;

        /// <summary>Where the reference lies along the line (from its origin), or null when it carries no geometry.</summary>
        private double? Position(int index)
        {
            var point = index >= 0 && index < References.Size ? References[index]?.GetPoint() : null;
            var line = (Line)Curve;
            return point == null ? null : point.Subtract(line.Origin).DotProduct(line.Direction);
        }

        internal double? Span(int from, int to) => Position(to) - Position(from) is double d ? Math.Abs(d) : null;

        internal XYZ Middle(int from, int to)
        {
            var line = (Line)Curve;
            return Position(from) is double a && Position(to) is double b ? line.Origin.Add(line.Direction.Multiply((a + b) / 2)) : null;
        }

        internal override bool DependsOn(ElementId id) => base.DependsOn(id) || OwnerViewId == id;
    }
}
