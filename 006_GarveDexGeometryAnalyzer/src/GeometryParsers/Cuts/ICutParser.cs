using System.Collections.Generic;
using GarveDex.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using GarveDex.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using GarveDex.GeometryAnalyzer.Models;

namespace GarveDex.GeometryAnalyzer.GeometryParsers.Cuts;

/// <summary>
/// Recognises one kind of machining in a cut of a parsed element; an empty list when the cut is not of its kind.
/// </summary>
public interface ICutParser
{
    List<ICut> Calculate(IParsedElement beamData, CutInfo cut);
}
