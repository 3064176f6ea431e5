/*
 * Holds the frame vectors, frame bounding planes and frame adjuster that the beam parser factory
 * copies onto each parser it builds. The values are set once in the constructor and are read-only
 * from outside.
 */
using GarveDex.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations.PositionVectorsCalculators.PositionVectorsByFrameCorrection;
using GarveDex.GeometryAnalyzer.ValueObjects;

namespace GarveDex.GeometryAnalyzer.GeometryParsers.BeamParsers;

public class IBeamParserWithMarkingCollectorProviderArgs
{
    public FrameVectorBase FrameVectors { get; private set; }

    public BoundingPlanes FrameBP { get; private set; }

    public IPositionVectorsByFrameAdjuster PositionVectorsByFrameAdjuster { get; private set; }

    /// <summary>
    /// No argument is checked, so null values pass straight through to the built parser.
    /// </summary>
    public IBeamParserWithMarkingCollectorProviderArgs(
        FrameVectorBase frameVectors,
        BoundingPlanes frameBP,
        IPositionVectorsByFrameAdjuster positionVectorsByFrameAdjuster)
    {
        FrameVectors = frameVectors;
        FrameBP = frameBP;
        PositionVectorsByFrameAdjuster = positionVectorsByFrameAdjuster;
    }
}
