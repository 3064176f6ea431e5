/*
 * Extension methods that reduce elements, faces, curves, point lists or existing bounding planes
 * to a point list, then fit a six-plane box oriented by a frame of vectors. Every path ends in the
 * XYZ-list overload. It finds extreme points along LeftToRight, BottomToTop and the negated Normal
 * and puts a plane through each one. Within each pair the two planes have opposite normals. Most
 * overloads catch exceptions and return null, so callers get null both for empty input and for
 * failures.
 */
using Autodesk.Revit.DB;
using GarveDex.Geometry;
using GarveDex.Geometry.Comparers;
using GarveDex.Geometry.Extensions;
using GarveDex.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations;
using GarveDex.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using GarveDex.GeometryAnalyzer.Models;
using GarveDex.GeometryAnalyzer.ValueObjects;
using GarveDex.Utilities;
using System.Collections.Generic;
using System.Linq;
using GarveDex.ElementUtils;
using GarveDex.ElementUtils.GeometryUtils;

namespace GarveDex.GeometryAnalyzer.Utils;

public static class BoundingPlanesUtils
{
    public static BoundingPlanes CreateBoundingPlanes(this Element fi, Transform tr = null, bool includeLocationPoints = false)
    {
        try
        {
            // The frame comes from position vectors of the calculator that the factory selects for
            // this element, using the identity transform when tr is null. The same tr is then
            // passed on to transform the points. Errors are written to trace and give null.
            var positionVectors = new GeometryParsers.BeamParsers.Implementations.PositionVectorsCalculators.PositionVectorsCalculatorProviderFactory().Provide().Provide(fi).Calculate(fi, tr ?? Transform.Identity);
            return CreateBoundingPlanes(fi, positionVectors.FrameVectorsBase, includeLocationPoints, tr);
        }
        catch (System.Exception ex)
        {
            System.Diagnostics.Trace.TraceError(ex.ToString());
        }

        return null;
    }

    public static BoundingPlanes CreateBoundingPlanes(this Element element, FrameVectorBase? fv, bool includeLocationPoints = false, Transform tr = null)
    {
        try
        {
            var allPoints = element.GetAllPoints(true);
            if(includeLocationPoints)
            {
                allPoints.AddRange(element.GetLocationPoints());
            }

            // The transform runs after location points are added, so element and location points
            // end up in the same coordinates.
            if(tr is not null)
            {
                allPoints = allPoints.GetTransformed(tr);
            }

         
            return CreateBoundingPlanes(allPoints, fv);
        }

        catch { }

        return null;
    }

    public static BoundingPlanes CreateBoundingPlanes(this List<FamilyInstance> elements, FrameVectorBase? fv)
    {
        try
        {
            var allPoints = elements.Cast<Element>().ToList().GetAllPoints(false);
            return CreateBoundingPlanes(allPoints, fv);
        }
        catch
        { }

        return null;
    }

    public static BoundingPlanes DefineBoundingPlanesForFace(this Face face, FrameVectorBase frameVectors)
    {
        try
        {
            var allPoints = face.GetPointsOfFaceEadges().GetDistinctPoints();
            return CreateBoundingPlanes(allPoints, frameVectors);
        }

        catch { }

        return null;
    }

    public static BoundingPlanes CreateBoundingPlanes(this List<FaceInfo> referenceData, PositionVectors pv)
    {
        try
        {
            // Only points of cut faces count; with none, the result is null.
            var cutfacespoints = FaceInfo.CollectAllCutFacesPoints(referenceData);
            if(CollectionUtils.IsNullOrEmptyIList(cutfacespoints) is false)
            {
                return CreateBoundingPlanes(cutfacespoints, pv.FrameVectorsBase);
            }
        }
        catch
        { }
        return null;
    }

    public static BoundingPlanes CreateBoundingPlanes(this List<Curve> curves, PositionVectors pv)
    {
        return CreateBoundingPlanes(curves.GetPointsOfCurves(), pv.FrameVectorsBase);
    }

    public static BoundingPlanes CreateBoundingPlanes(this List<XYZ> points, FrameVectorBase fv, IEqualityComparer<XYZ> equalityComparer = null)
    {
        try
        {
            IEqualityComparer<XYZ> comparer = equalityComparer ?? new PointEqualityComparer();

            if (CollectionUtils.IsNullOrEmptyIList(points) is false)
            {
                // Duplicates are removed first with the given comparer, or PointEqualityComparer
                // by default.
                points = points.GetDistinctPoints(comparer);

                // Определить крайние точки по каждому измерению

                // X points 
                XYZ maxPointLeft = null;
                XYZ maxPointRight = null;
                ElementGeometryBoundaryUtils.GetMostDistantPointsInDirection(points, fv.LeftToRight, ref maxPointLeft, ref maxPointRight, comparer, null, true);

                // Z points
                XYZ minPointBottom = null;
                XYZ maxPointTop = null;
                ElementGeometryBoundaryUtils.GetMostDistantPointsInDirection(points, fv.BottomToTop, ref minPointBottom, ref maxPointTop, comparer, null, true);

                // Y points
                XYZ maxPointNear = null;
                XYZ maxPointFar = null;
                ElementGeometryBoundaryUtils.GetMostDistantPointsInDirection(points, fv.Normal.Negate(), ref maxPointNear, ref maxPointFar, comparer, null, true);

                Plane left = null;
                Plane right = null;

                Plane top = null;
                Plane bottom = null;

                Plane farSide = null;
                Plane nearSide = null;

                // Each plane's normal points along its own axis direction. For example, with
                // LeftToRight = +X, left has normal -X through maxPointLeft and right has +X
                // through maxPointRight.
                left = PlaneUtils.NewPlane(fv.LeftToRight.Negate(), maxPointLeft);
                right = PlaneUtils.NewPlane(fv.LeftToRight, maxPointRight);
                // Depth uses the negated Normal, so farSide faces -Normal through maxPointFar and
                // nearSide faces Normal through maxPointNear.
                farSide = PlaneUtils.NewPlane(fv.Normal.Negate(), maxPointFar);
                nearSide = PlaneUtils.NewPlane(fv.Normal, maxPointNear);
                bottom = PlaneUtils.NewPlane(fv.BottomToTop.Negate(), minPointBottom);
                top = PlaneUtils.NewPlane(fv.BottomToTop, maxPointTop);

                return new GeometryAnalyzer.ValueObjects.BoundingPlanes(left, right, top, bottom, nearSide, farSide);
            }
        }
        catch
        { }

        return null;
    }

    public static BoundingPlanes CreateBoundingPlanes(this List<BoundingPlanes> availableBoundingPlanes, FrameVectorBase frameVectors)
    {
        // Merges boxes by fitting one box to all their end points in the given frame. An empty
        // input list gives no points, so the XYZ overload returns null.
        var selectedPoints = availableBoundingPlanes.SelectMany(x => x.EndPoints());
        if (selectedPoints is null)
        {
            return null;
        }

        return CreateBoundingPlanes(selectedPoints.ToList(), frameVectors);
    }

    public static Plane GetBoundingPlaneClosestToDirection(this BoundingPlanes bp, XYZ normalDirection)
    {
        if (bp is not null)
        {
            // Picks the plane whose normal makes the smallest angle with normalDirection. On ties
            // the first plane in AllPlanes order wins, because FirstOrDefault stops at the first
            // plane that is at or below the minimum.
            var minAngle = bp.AllPlanes.Min(p => AngleUtils.GetAngle(normalDirection, p.Normal));
            return bp.AllPlanes.FirstOrDefault(p => DoubleUtilities.IsLessOrEqual(AngleUtils.GetAngle(normalDirection, p.Normal), minAngle));                
        }

        return null;
    }
}
