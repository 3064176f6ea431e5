/*
 * Implements ICutsPrecollector without analysis: inputs are ignored and the Cuts list comes back,
 * empty unless assigned.
 */
using System.Collections.Generic;
using GarveDex.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using GarveDex.GeometryAnalyzer.Models;

namespace GarveDex.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts;

public class CutsPrecollectorEmpty : ICutsPrecollector {
    public List<CutInfo> Cuts { get; set; } = new();
    public List<CutInfo> CollectPossibleCuts(
        IParsedElement parsedElement, List<FaceInfo> allFacesCur
    ) {
        // Returns the stored instance itself, so caller edits persist.
        return Cuts;
    }
}
