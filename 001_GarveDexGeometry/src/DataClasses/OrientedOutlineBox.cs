/*
 * Holds a set of points with a left-to-right and a bottom-to-top direction, and derives an
 * axis-aligned Outline in the frame those directions define. The points are mapped by
 * GetTransformToXYPlane, and their minimum and maximum corners form the outline. The overlap tests
 * then compare these outlines one axis at a time.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using GarveDex.Collection.Extensions.Linq;
using GarveDex.Utilities;

namespace GarveDex.Geometry.DataClasses;

public class OrientedOutlineBox
{
    private readonly XYZ _bottomToTop;
    private readonly XYZ _leftToRight;
    private Outline _outline;


    public OrientedOutlineBox(List<XYZ> points, XYZ leftToRight, XYZ bottomToTop)
    {
        _bottomToTop = bottomToTop;
        _leftToRight = leftToRight;

        Points = points;
    }

    /// <summary>
    /// Wraps a ready outline and leaves Points and both directions null. The Outline getter
    /// therefore returns this outline and never needs to compute one.
    /// </summary>
    public OrientedOutlineBox(Outline outline)
    {
        _outline = outline;
    }

    public List<XYZ> Points { get; set; }

    public Transform T { get; set; }

    /// <summary>
    /// Computed on first read and cached, so changing Points afterwards does not update it.
    /// </summary>
    public Outline Outline {
        get {
            if (_outline == null) {
                var t = GetTransform();
                var points = GetTransformedPoints(t);

                _outline = new Outline(points.GetXYZMinFromMany(), points.GetXYZMaxFromMany());
            }

            return _outline;
        }
	}

    public Transform GetTransform()
    {
        return TransformUtils.GetTransformToXYPlane(_leftToRight, _bottomToTop);
    }

    public List<XYZ> GetTransformedPoints(Transform t)
    {
        return Points.Select(t.OfPoint).ToList();
    }

    public bool IsIntersecting(OrientedOutlineBox other)
    {
        if (other?.Outline == null) return false;
        return Outline.Intersects(other.Outline, -0.00001);
    }

    /// <summary>
    /// Two ranges overlap when either holds an end of the other. For example, this [0,2] and other
    /// [1,3] match on other's minimum, while this [2,3] inside other [0,10] matches only by the
    /// last two tests. A missing outline on either side gives false.
    /// </summary>
    public bool IsOverlappingInY(OrientedOutlineBox other)
    {
        if (Outline != null)
            if (other?.Outline != null)
                return other.Outline.MinimumPoint.Y.IsBetween(Outline.MinimumPoint.Y, Outline.MaximumPoint.Y) ||
                       other.Outline.MaximumPoint.Y.IsBetween(Outline.MinimumPoint.Y, Outline.MaximumPoint.Y) ||
                       Outline.MinimumPoint.Y.IsBetween(other.Outline.MinimumPoint.Y,
                           other.Outline.MaximumPoint.Y) ||
                       Outline.MaximumPoint.Y.IsBetween(other.Outline.MinimumPoint.Y, other.Outline.MaximumPoint.Y);
        return false;
    }

    /// <summary>
    /// Uses the same four-way interval test as IsOverlappingInY, applied to X in the oriented
    /// frame.
    /// </summary>
    public bool IsOverlappingInX(OrientedOutlineBox other)
    {
        if (Outline != null)
            if (other?.Outline != null)
                return other.Outline.MinimumPoint.X.IsBetween(Outline.MinimumPoint.X, Outline.MaximumPoint.X) ||
                       other.Outline.MaximumPoint.X.IsBetween(Outline.MinimumPoint.X, Outline.MaximumPoint.X) ||
                       Outline.MinimumPoint.X.IsBetween(other.Outline.MinimumPoint.X,
                           other.Outline.MaximumPoint.X) ||
                       Outline.MaximumPoint.X.IsBetween(other.Outline.MinimumPoint.X, other.Outline.MaximumPoint.X);
        return false;
    }
}
