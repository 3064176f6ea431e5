using Autodesk.Revit.DB;

namespace GarveDex.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;

/// <summary>
/// A parsed beam: a parsed element with a start.
/// </summary>
public interface IParsedBeam : IParsedElement
{
    /// <summary>
    /// The start of the beam's centre line.
    /// </summary>
    XYZ Start_P_by_Solids();
}
