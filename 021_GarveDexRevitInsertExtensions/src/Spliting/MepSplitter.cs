using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace GarveDex.Revit.InsertExtensions.Spliting;

/// <summary>
/// Splits a pipe or duct at points along it and puts a union fitting of the family type at each split.
/// </summary>
public class MepSplitter
{
    private const double Tolerance = 1.0 / 256;
    private readonly Document _doc;
    private readonly FamilySymbol _familySymbol;

    public MepSplitter(Document doc, FamilySymbol familySymbol)
    {
        _doc = doc;
        _familySymbol = familySymbol;
    }

    /// <summary>
    /// The fittings placed; the points off the pipe or at its ends split nothing.
    /// </summary>
    public List<FamilyInstance> SplitAndInsertUnionFittingsBetween(MEPCurve mepCurve, List<XYZ> points)
    {
        var fittings = new List<FamilyInstance>();
        if (!(mepCurve?.Location is LocationCurve { Curve: Line line }) || _familySymbol == null)
            return fittings;

        var start = line.GetEndPoint(0);
        var end = line.GetEndPoint(1);
        var splits = points
            .Select(p => start + line.Direction * (p - start).DotProduct(line.Direction))
            .Where(p => p.DistanceTo(start) > Tolerance && p.DistanceTo(end) > Tolerance && line.Distance(p) < Tolerance)
            .OrderBy(p => p.DistanceTo(start))
            .ToList();

        var current = mepCurve;
        var segmentStart = start;
        foreach (var split in splits)
        {
            if (split.DistanceTo(segmentStart) <= Tolerance)
                continue;
            var next = _doc.GetElement(ElementTransformUtils.CopyElements(_doc, new List<ElementId> { current.Id }, XYZ.Zero).First()) as MEPCurve;
            ((LocationCurve)current.Location).Curve = Line.CreateBound(segmentStart, split);
            ((LocationCurve)next.Location).Curve = Line.CreateBound(split, end);
            fittings.Add(_doc.Create.NewFamilyInstance(split, _familySymbol, (Level)null, StructuralType.NonStructural));
            current = next;
            segmentStart = split;
        }

        return fittings;
    }
}
