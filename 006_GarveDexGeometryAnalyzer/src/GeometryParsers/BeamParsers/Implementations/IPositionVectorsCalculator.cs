using Autodesk.Revit.DB;
using GarveDex.GeometryAnalyzer.ValueObjects;

namespace GarveDex.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations;

/// <summary>
/// Works out the directions an element is parsed in, its geometry moved by the transform.
/// </summary>
public interface IPositionVectorsCalculator
{
    PositionVectors Calculate(Element element, Transform transform);
}
