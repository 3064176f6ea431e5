/*
 * Maps each of the six PositionType values to one plane of a FourBoundingPlanes set and projects
 * points onto that plane. The plane choice comes from a factory delegate supplied by a strategy.
 * Init calls the factory once per value during construction, and GetPointOnPlane afterwards only
 * reads the cached dictionary, so the factory is never called again.
 */
using System;
using System.Collections.Generic;
using GarveDex.Geometry;
using GarveDex.WorkshopDrawings.Model;
using Autodesk.Revit.DB;

namespace GarveDex.WorkshopDrawings.TextNote.TextNotePossition;

public class PossitionTypePlanes
{
  private readonly FourBoundingPlanes _fourBoundingPlanes;
  private readonly Func<PositionType, FourBoundingPlanes, Plane> _possitionToPlaneFactory;

  /// <summary>
  /// Filled once in Init. A position outside the six added there makes GetPointOnPlane throw
  /// KeyNotFoundException.
  /// </summary>
  private readonly Dictionary<PositionType, Plane> _simplePositionTypeToPlane =
    new Dictionary<PositionType, Plane>();

  public PossitionTypePlanes(FourBoundingPlanes fourBoundingPlanes,
    Func<PositionType, FourBoundingPlanes, Plane> possitionToPlaneFactory)
  {
    // Both fields must be set before Init runs, because Init reads them.
    _possitionToPlaneFactory = possitionToPlaneFactory;
    _fourBoundingPlanes = fourBoundingPlanes;
    Init();
  }

  private void Init()
  {
    // Adding each key exactly once means calling Init a second time would throw on the duplicate
    // key.
    _simplePositionTypeToPlane.Add(PositionType.Left,
      _possitionToPlaneFactory.Invoke(PositionType.Left, _fourBoundingPlanes));
    _simplePositionTypeToPlane.Add(PositionType.Right,
      _possitionToPlaneFactory.Invoke(PositionType.Right, _fourBoundingPlanes));
    _simplePositionTypeToPlane.Add(PositionType.Bottom,
      _possitionToPlaneFactory.Invoke(PositionType.Bottom, _fourBoundingPlanes));
    _simplePositionTypeToPlane.Add(PositionType.Top,
      _possitionToPlaneFactory.Invoke(PositionType.Top, _fourBoundingPlanes));
    _simplePositionTypeToPlane.Add(PositionType.MiddleVertical,
      _possitionToPlaneFactory.Invoke(PositionType.MiddleVertical, _fourBoundingPlanes));
    _simplePositionTypeToPlane.Add(PositionType.MiddleHorizontal,
      _possitionToPlaneFactory.Invoke(PositionType.MiddleHorizontal, _fourBoundingPlanes));
  }

  public XYZ GetPointOnPlane(XYZ point, PositionType simplifiedPosition)
  {
    // Projects the point onto the plane cached for the position; which side that is depends on the
    // factory the strategy supplied.
    return ProjectionUtils.PointProjectionOnPlane(_simplePositionTypeToPlane[simplifiedPosition], point);
  }
}
