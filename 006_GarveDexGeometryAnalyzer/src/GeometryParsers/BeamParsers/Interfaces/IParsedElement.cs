using System.Collections.Generic;
using Autodesk.Revit.DB;
using GarveDex.GeometryAnalyzer.Models;
using GarveDex.GeometryAnalyzer.ValueObjects;

namespace GarveDex.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;

/// <summary>
/// An element parsed for machining: its directions, bounding planes and faces, and its centre line.
/// </summary>
public interface IParsedElement
{
    Element E { get; }

    PositionVectors PV { get; }

    BoundingPlanes BP { get; }

    BoundingFaces BF { get; }

    List<FaceInfo> Faces { get; }

    Curve LC_by_Solids { get; }
}
