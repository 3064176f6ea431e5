using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using GarveDex.Revit.InsertExtensions.Intersections;
using GarveDex.Revit.InsertExtensions.Intersections.Validators;

namespace GarveDex.Revit.InsertExtensions.Model.Interfaces;

/// <summary>
/// Finds the elements a host meets: where it intersects them, what lies at a point of it, what runs parallel
/// above or below it.
/// </summary>
public interface IIntersectionsFinder
{
    /// <summary>
    /// The element connected at the point, the transform of its document and which sides of the host it allows.
    /// </summary>
    Tuple<Element, Transform, IPlaceOnHostSideValidator> FindConnection(XYZ point);

    /// <summary>
    /// The intersection points on the host's plane: point, element, its transform, side validator, distance
    /// along the host and the element's line.
    /// </summary>
    IEnumerable<Tuple<XYZ, Element, Transform, IPlaceOnHostSideValidator, double, Line>> FindIntersectionsOnPlane();

    IEnumerable<Intersections.IntersectionResult> FindIntersectionsWithArroundElements();

    /// <summary>
    /// Elements parallel to the host above or below it: element, point on it, point on the host, distance,
    /// transform.
    /// </summary>
    IEnumerable<Tuple<Element, XYZ, XYZ, double, Transform>> FindParallelBelowOrAbove();
}
