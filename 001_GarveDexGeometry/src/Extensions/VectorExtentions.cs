/*
 * Adds XYZ extension methods for parallel and perpendicular tests, direction and angle queries,
 * and rotation between two directions, mostly forwarding to VectorUtils, AngleUtils, PlaneUtils
 * and ProjectionUtils. Two shared comparers, built once in the static constructor, give
 * tolerance-based equality for IsBetweenParallelLines.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using GarveDex.Geometry.Comparers;
using GarveDex.Utilities;
using GarveDex.Utilities.Comparers;
using GarveDex.Utilities.Extensions;

namespace GarveDex.Geometry.Extensions;

public static class VectorExtentions
{
    private static readonly IEqualityComparer<XYZ> _pointEqualityComparer;
    private static readonly IEqualityComparer<double> _doubleEqualityComparer;

    static VectorExtentions()
    {
        _pointEqualityComparer = new PointEqualityComparer();
        _doubleEqualityComparer = new DoubleEqualityComparerWithTolerance();
    }

    public static bool IsParallel(this XYZ v1, XYZ v2)
    {
        return v1.IsParallel(v2, VectorUtils.DefaultTolerance);
    }

    /// <summary>
    /// The cross product length equals |v1||v2|sinθ: for unit vectors 0.001 rad apart it is about
    /// 0.001. Since precision is compared with this raw length, it reads as an angle only for unit
    /// vectors.
    /// </summary>
    public static bool IsParallel(this XYZ v1, XYZ v2, double precision)
    {
        return v1.CrossProduct(v2).GetLength() < precision;
    }

    public static bool IsPerpendicular(this XYZ v1, XYZ v2)
    {
        return VectorUtils.IsVectorsPerpendicular(v1, v2);
    }

    public static XYZ DirectionToLine(this XYZ point, Curve line)
    {
        return (ProjectionUtils.GetPointProjected(line, point) - point).Normalize();
    }

    /// <summary>
    /// Returns true when the point lies on either line, or when the unit directions from the point
    /// to each line are opposite. For example, a point at y=1 between lines y=0 and y=2 sees
    /// (0,-1,0) and (0,1,0).
    /// </summary>
    public static bool IsBetweenParallelLines(this XYZ point, Line line1, Line line2)
    {
        return _doubleEqualityComparer.Equals(line1.Distance(point), 0.0) ||
               _doubleEqualityComparer.Equals(line2.Distance(point), 0.0) ||
               _pointEqualityComparer.Equals(point.DirectionToLine(line1).Normalize(),
                   -point.DirectionToLine(line2).Normalize());
    }

    public static bool AreEqual(this XYZ v1, XYZ v2)
    {
        return v1.IsVectorsEqual(v2, VectorUtils.DefaultTolerance);
    }

    public static bool AreEqualInAnyDirection(this XYZ v1, XYZ v2, double treshold = VectorUtils.DefaultTolerance)
    {
        return v1.IsVectorsEqualAnySideByPointCompare(v2, treshold);
    }

    /// <summary>
    /// A null plane passes a null normal on to the comparison.
    /// </summary>
    public static bool AreEqualInAnyDirection(this XYZ v1, Plane plane, double treshold = VectorUtils.DefaultTolerance)
    {
        return v1.IsVectorsEqualAnySideByPointCompare(plane?.Normal, treshold);
    }

    public static XYZ GetVector(this XYZ sp, XYZ ep)
    {
        return VectorUtils.GetVector(sp, ep);
    }

    public static XYZ GetTranslationVector(this XYZ sp, XYZ ep)
    {
        return ep - sp;
    }

    public static bool IsVectorPointingToPlaneDirection(this XYZ dir, Plane plane)
    {
        // Probes a point 100000 units along dir from the plane origin, so the result is the side
        // of the plane that this far point lands on.
        return plane != null && PlaneUtils.IsPointInFrontOfPlaneByNormal(plane.Origin + dir * 100000, plane);
    }

    public static double GetAngleOnPlane (this XYZ dir, XYZ to, XYZ planeNormal, bool returnMinAngle = false, bool return0if180 = false, bool return90if270 = false)
    {
        return AngleUtils.GetAngleOnPlane(dir, to, planeNormal, returnMinAngle, return0if180, return90if270);
    }
        
    public static double GetAngleOnPlane (this XYZ dir, XYZ to, Plane plane, bool returnMinAngle = false, bool return0if180 = false, bool return90if270 = false)
    {
        return AngleUtils.GetAngleOnPlane(dir, to, plane.Normal, returnMinAngle, return0if180, return90if270);
    }

    public static bool IsOnLeft(this XYZ dir, XYZ to, XYZ on)
    {
        return VectorUtils.isOnTheLeftByPlane(dir, to, on);
    }

    public static bool IsOnLeft(this XYZ dir, XYZ to, Plane on)
    {
        return VectorUtils.isOnTheLeftByPlane(dir, to, on.Normal);
    }

    /// <summary>
    /// Tries all four sign pairs of dir and to, so the result lies between 0 and π/2. For example,
    /// (1,0,0) against (-1,0,0) gives 0, and against (1,1,0) gives π/4.
    /// </summary>
    public static double GetSmallestAngle(this XYZ dir, XYZ to)
    {
        var a = double.MaxValue;
        try {
            var l1 = new List<XYZ>();
            l1.Add(dir);
            l1.Add(dir.Negate());
            var l2 = new List<XYZ> { to, to.Negate() };
            foreach (var v1 in l1) {
                foreach (var v2 in l2) {
                    var ang = v1.AngleTo(v2);
                    if (ang > v2.AngleTo(v1)) ang = v2.AngleTo(v1);
                    if (ang < a) a = ang;
                }
            }
        }
        catch {
            throw;
        }

        return a;
    }

    public static XYZ GetCrossProduct(this XYZ v1, XYZ v2, bool normalize = false)
    {
        var res = VectorUtils.GetCrossProduct(v1, v2);
        if (normalize) {
            res = res.Normalize();
        }
        return res;
    }
    public static Transform GetRotationTransform(this XYZ targetDirection, XYZ vectorToRotate, XYZ origin = null)
    {
        if (origin == null) {
            origin = XYZ.Zero;
        }
        var axisAndAngle = targetDirection.GetRotationAxisAndAngle(vectorToRotate, origin);
        return Transform.CreateRotationAtPoint(axisAndAngle.axis, axisAndAngle.angle, origin);
    }
    /// <summary>
    /// Finds the axis and angle that turn vectorToRotate onto targetDirection. Equal directions
    /// give angle 0, and opposite ones give π about the XVec of a plane built from origin and
    /// vectorToRotate. Otherwise the axis is the cross product and the angle is the arccos of the
    /// length-normalized dot product. For example, (1,0,0) to (0,1,0) gives dot 0, axis (0,0,1) and
    /// angle π/2.
    /// </summary>
    public static (XYZ axis, Double angle) GetRotationAxisAndAngle(this XYZ targetDirection, XYZ vectorToRotate, XYZ origin = null)
    {
        if (origin == null) {
            origin = XYZ.Zero;
        }

        var axis = PointExtensions.NewPlane(origin, vectorToRotate).XVec;
        var dotProduct = vectorToRotate.DotProduct(targetDirection);

        // The raw dot product is compared with 1 and -1, so these two shortcuts apply only to
        // unit-length inputs.
        if (DoubleExtensionMethods.IsDoublesEqual(dotProduct, 1))
        {
            return (axis, 0);
        }

        double angle = Math.PI;

        if (DoubleUtilities.AreNotEqual(dotProduct, -1))
        {
            axis = vectorToRotate.CrossProduct(targetDirection);
            var vectorLength = vectorToRotate.GetLength();
            var directionLength = targetDirection.GetLength();
            angle = Math.Acos(dotProduct / (vectorLength * directionLength));
        }
        return (axis, angle);
    }
}
