using GarveDex.Revit.InsertExtensions.Insertion;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using GarveDex.Revit.InsertExtensions.Model.DTOs;

namespace GarveDex.Revit.InsertExtensions.Model;

/// <summary>
/// A row of details: from its first point, a number of them at a spacing along a direction, shifted by the
/// side offset and the start offset along it.
/// </summary>
public class DetailsLayout
{
    private readonly bool _doNotPlaceDetailInPointIfAnotherDetailExists;
    private readonly XYZ _start;
    private readonly XYZ _direction;
    private readonly int _totalNumber;
    private readonly double _spacing;
    private readonly double _shift;
    private readonly double _startRotation;
    private readonly double _endRotation;

    public DetailsLayout(bool doNotPlaceDetailInPointIfAnotherDetailExists, XYZ start, XYZ direction, int totalNumber, double spacing,
        double sideOffset, double offset, double rotation = 0)
    {
        _doNotPlaceDetailInPointIfAnotherDetailExists = doNotPlaceDetailInPointIfAnotherDetailExists;
        _start = start;
        _direction = direction?.Normalize();
        _totalNumber = totalNumber;
        _spacing = spacing;
        _shift = sideOffset + offset;
        _startRotation = rotation;
        _endRotation = rotation;
    }

    /// <summary>
    /// A row from the start point towards the end point; the last detail gets the end rotation.
    /// </summary>
    public DetailsLayout(bool doNotPlaceDetailInPointIfAnotherDetailExists, XYZ start, XYZ end, int totalNumber, double spacing,
        double sideOffset, double offset, double rotation, double startRotation, double endRotation)
        : this(doNotPlaceDetailInPointIfAnotherDetailExists, start, end - start, totalNumber, spacing, sideOffset, offset, rotation)
    {
        _startRotation = startRotation;
        _endRotation = endRotation;
    }

    public IEnumerable<PointDetailInsertion> GetPoints()
    {
        if (_start == null || _direction == null)
            yield break;

        for (var i = 0; i < _totalNumber; i++)
        {
            yield return new PointDetailInsertion(_start + _direction * (_shift + i * _spacing), _doNotPlaceDetailInPointIfAnotherDetailExists)
            {
                Rotation = i == _totalNumber - 1 && i > 0 ? _endRotation : _startRotation
            };
        }
    }

    public static IEnumerable<PointDetailInsertion> LayoutPoints(IEnumerable<DetailsLayout> layouts)
    {
        return layouts.SelectMany(x => x.GetPoints()).ToList();
    }

    /// <summary>
    /// The lines between the neighbouring points of each row, each running along the direction.
    /// </summary>
    public static IEnumerable<Line> LayoutLines(IEnumerable<DetailsLayout> layouts, XYZ direction)
    {
        var lines = new List<Line>();
        foreach (var layout in layouts)
        {
            var points = layout.GetPoints().Select(x => x.LayoutLocation).ToList();
            for (var i = 0; i + 1 < points.Count; i++)
            {
                var start = points[i];
                var end = points[i + 1];
                if ((end - start).DotProduct(direction) < 0)
                {
                    (start, end) = (end, start);
                }

                if (!start.IsAlmostEqualTo(end))
                {
                    lines.Add(Line.CreateBound(start, end));
                }
            }
        }

        return lines;
    }
}

/// <summary>
/// A row of details along a curve.
/// </summary>
public class DetailsLayoutOnCurve
{
}

/// <summary>
/// Rounds spacings computed from a length to the rule's step; a step of 0 keeps them.
/// </summary>
public class DetailsLayoutPrecisionManager
{
    private readonly double _precision;

    public DetailsLayoutPrecisionManager(double precision)
    {
        _precision = precision;
    }

    public double Apply(double value)
    {
        if (_precision <= 0)
            return value;
        return System.Math.Round(value / _precision) * _precision;
    }
}
