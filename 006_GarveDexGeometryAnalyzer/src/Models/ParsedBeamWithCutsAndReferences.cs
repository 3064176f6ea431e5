using System.Collections.Generic;
using GarveDex.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;

namespace GarveDex.GeometryAnalyzer.Models;

/// <summary>
/// A parsed beam with the points and references its dimensions can take.
/// </summary>
public class ParsedBeamWithCutsAndReferences
{
    public IParsedBeamWithCuts ParsedBeam { get; set; }

    public IEnumerable<PointAndReferenceEdgeFaceInfo> AllReferences { get; set; }
}
