using System.Linq;
using Autodesk.Revit.DB;
using GarveDex.GeometryAnalyzer.ValueObjects;

namespace GarveDex.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations;

/// <summary>
/// A direct shape has no axes of its own: it runs along its longest level edge, with its top up.
/// </summary>
public class PositionVectorsCalculatorForDirectShape : IPositionVectorsCalculator
{
    public PositionVectors Calculate(Element element, Transform transform)
    {
        var longest = element.get_Geometry(new Options())?.OfType<Solid>()
            .SelectMany(s => s.Edges.Cast<Edge>())
            .Select(e => e.AsCurve())
            .Where(c => System.Math.Abs((c.GetEndPoint(1) - c.GetEndPoint(0)).Normalize().Z) < 1e-6)
            .OrderByDescending(c => c.Length)
            .FirstOrDefault();
        var leftToRight = longest == null ? XYZ.BasisX : (longest.GetEndPoint(1) - longest.GetEndPoint(0)).Normalize();
        leftToRight = transform.OfVector(leftToRight);
        var bottomToTop = transform.OfVector(XYZ.BasisZ);
        return new PositionVectors(FrameVectorBase.Create(leftToRight.CrossProduct(bottomToTop), leftToRight, bottomToTop), transform);
    }
}
