using GarveDex.Revit.InsertExtensions.Insertion;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using GarveDex.Geometry;
using GarveDex.Revit.InsertExtensions.Model.DTOs;

namespace GarveDex.Revit.InsertExtensions.Controllers;

/// <summary>
/// Keeps the details of a connection within the limits from the host's start and end: a detail nearer to an end
/// than its limit is moved onto the limit, and of details that meet there one stays. A limit of 0 sets none.
/// </summary>
public class StartEndPointLimitController
{
    private readonly XYZ _start;
    private readonly XYZ _end;
    private readonly XYZ _direction;
    private readonly double _startLimit;
    private readonly double _endLimit;

    public StartEndPointLimitController(XYZ start, XYZ end, XYZ direction, double startLimit, double endLimit)
    {
        _start = start;
        _end = end;
        _direction = direction.Normalize();
        _startLimit = startLimit;
        _endLimit = endLimit;
    }

    public IEnumerable<PointDetailInsertion> ControllStartEndPointsPositionByLimit(IEnumerable<PointDetailInsertion> points)
    {
        var length = (_end - _start).DotProduct(_direction);
        var kept = new List<PointDetailInsertion>();
        foreach (var point in points)
        {
            var distance = (point.LayoutLocation - _start).DotProduct(_direction);
            if (_startLimit > 0 && distance < _startLimit)
            {
                point.SetLayoutLocation(point.LayoutLocation + _direction * (_startLimit - distance));
            }
            else if (_endLimit > 0 && distance > length - _endLimit)
            {
                point.SetLayoutLocation(point.LayoutLocation - _direction * (distance - (length - _endLimit)));
            }

            if (!kept.Any(x => PointUtils.IsTwoPointsEqual(x.LayoutLocation, point.LayoutLocation)))
            {
                kept.Add(point);
            }
        }

        return kept;
    }
}
