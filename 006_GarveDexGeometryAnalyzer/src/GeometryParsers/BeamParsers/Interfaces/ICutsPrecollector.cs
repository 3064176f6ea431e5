using System.Collections.Generic;
using GarveDex.GeometryAnalyzer.Models;

namespace GarveDex.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;

/// <summary>
/// Gathers the cuts an element may have from its faces before they are parsed.
/// </summary>
public interface ICutsPrecollector
{
    List<CutInfo> CollectPossibleCuts(IParsedElement parsedElement, List<FaceInfo> allFacesCur);
}
