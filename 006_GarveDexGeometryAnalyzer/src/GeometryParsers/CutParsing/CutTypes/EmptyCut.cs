using System.Collections.Generic;

namespace GarveDex.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;

/// <summary>
/// No machining: what a parser answers when the cut is not of its kind.
/// </summary>
public class EmptyCut : CutBase
{
    public static List<ICut> EmptyList() => new();
}
