/*
 * Builds the provider of position-vector calculators: direct shapes get the one that follows their
 * longest level edge, and every other element gets the beam calculator.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace GarveDex.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations.PositionVectorsCalculators;

/// <summary>
/// The calculators of direct shapes and of all other elements.
/// </summary>
public class PositionVectorsCalculatorProviderFactory
{
    public PositionVectorsCalculatorsProvider Provide()
    {
        // The two tests are opposites, so each element matches exactly one rule whatever their
        // order.
        return new PositionVectorsCalculatorsProvider(new List<Tuple<Func<Element, bool>, IPositionVectorsCalculator>>
        {
            new(element => element is not DirectShape, new BeamPositionVectorsCalculator()),
            new(element => element is DirectShape, new PositionVectorsCalculatorForDirectShape())
        });
    }
}
