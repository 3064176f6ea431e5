/*
 * Holds pairs of element test and calculator and answers an element with the calculator of the
 * first pair whose test holds, so list order sets priority.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace GarveDex.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations;

/// <summary>
/// Picks the calculator of the first rule the element meets.
/// </summary>
public class PositionVectorsCalculatorsProvider
{
    private readonly List<Tuple<Func<Element, bool>, IPositionVectorsCalculator>> _rules;

    public PositionVectorsCalculatorsProvider(List<Tuple<Func<Element, bool>, IPositionVectorsCalculator>> rules)
    {
        _rules = rules;
    }

    public IPositionVectorsCalculator Provide(Element element)
    {
        // Null when no rule matches or the list is empty.
        return _rules.FirstOrDefault(rule => rule.Item1(element))?.Item2;
    }
}
