// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
namespace Autodesk.Revit.DB
{
    /// <summary>A bounded surface of a solid, with its edge loops. What the stand-in can't compute for a surface kind stays null/Disjoint.</summary>
    public abstract class Face : GeometryObject
    {
        public Reference Reference { get; internal set; }

        public EdgeArrayArray EdgeLoops { get; } = new EdgeArrayArray();

        public virtual double Area => 0;

        public virtual XYZ Evaluate(UV point) => null;

        public virtual XYZ ComputeNormal(UV point) => null;

        /// <summary>The nearest point of the face to point, null when the point's foot lies outside the face.</summary>
        public virtual IntersectionResult Project(XYZ point) => null;

        public virtual BoundingBoxUV GetBoundingBox() => null;

        public SetComparisonResult Intersect(Curve curve) => Intersect(curve, out _);

        public virtual SetComparisonResult Intersect(Curve curve, out IntersectionResultArray results)
        {
            results = null;
            return SetComparisonResult.Disjoint;
        }

        /// <summary>Stand-in: settable so the host or a test can give the face its material.</summary>
        public ElementId MaterialElementId { get; set; } = ElementId.InvalidElementId;
    }
}
