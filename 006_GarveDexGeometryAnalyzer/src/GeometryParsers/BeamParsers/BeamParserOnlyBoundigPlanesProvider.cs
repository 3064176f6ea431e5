/*
 * Builds a beam parser that works from bounding planes, wiring in fixed collaborators and the
 * frame values carried by the args. Position vectors are chosen per element: DirectShape elements
 * go to a dedicated calculator and all other elements go to the beam calculator. The frame
 * adjuster, frame vectors and frame bounding planes are copied from args, and they stay null when
 * args is null.
 */
using Autodesk.Revit.DB;

using GarveDex.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations;
using GarveDex.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations.MarkingInfoCollectors;
using GarveDex.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations.PositionVectorsCalculators.PositionVectorsByFrameCorrection;
using GarveDex.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using GarveDex.GeometryAnalyzer.Strategies;
using GarveDex.Repository.Data.Factory.Interfaces;
using GarveDex.Repository.Data.OperationResults;

namespace GarveDex.GeometryAnalyzer.GeometryParsers.BeamParsers;

public class BeamParserOnlyBoundigPlanesProvider : IFactory<IBeamParserWithMarkingCollector, IBeamParserWithMarkingCollectorProviderArgs>
{
    /// <summary>
    /// Each call creates new collaborator instances, so parsers built by separate calls share only
    /// the objects taken from args.
    /// </summary>
    public IBeamParserWithMarkingCollector Construct(IBeamParserWithMarkingCollectorProviderArgs args)
    {
        // The two predicates in the calculator list are complements, so each element matches
        // exactly one entry.
        return new BeamParserOnlyBoundingPlanes()
        {
            PositionVectorsCalculatorProvider = new PositionVectorsCalculatorsProvider(new()
            {
                new(
                    (element) => element is not DirectShape,
                    new BeamPositionVectorsCalculator()),
                new(
                    (element) => element is DirectShape, 
                    new PositionVectorsCalculatorForDirectShape())
            }),
            
            SolidsExtractor = new JoinedSolidExtractor(),
            BeamFacesCollector = new SimpleFaceInfoCollectorFromSolids(),
            BoundaryPlanesParser = new BoundingPlanesParser(),
            MarkingCollector = new MarkingInfoPointCollectorBoundingPlanesBased(),
            BeamPositionVectorsByFrameAdjuster = args?.PositionVectorsByFrameAdjuster,
            FrameVectors = args?.FrameVectors,
            FrameBP = args?.FrameBP
        };
    }
}
