using Autodesk.Revit.DB;
using GarveDex.GeometryAnalyzer.ValueObjects;

namespace GarveDex.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations;

/// <summary>
/// A beam runs from left to right along its family's X axis (else along its location line) with its top up;
/// seen from its front.
/// </summary>
public class BeamPositionVectorsCalculator : IPositionVectorsCalculator
{
    public PositionVectors Calculate(Element element, Transform transform)
    {
        XYZ leftToRight;
        XYZ bottomToTop = XYZ.BasisZ;
        if (element is FamilyInstance instance)
        {
            var own = instance.GetTransform();
            leftToRight = own.BasisX;
            bottomToTop = own.BasisZ;
        }
        else if (element.Location is LocationCurve location)
        {
            leftToRight = (location.Curve.GetEndPoint(1) - location.Curve.GetEndPoint(0)).Normalize();
        }
        else
        {
            leftToRight = XYZ.BasisX;
        }

        leftToRight = transform.OfVector(leftToRight);
        bottomToTop = transform.OfVector(bottomToTop);
        return new PositionVectors(FrameVectorBase.Create(leftToRight.CrossProduct(bottomToTop), leftToRight, bottomToTop), transform);
    }
}
