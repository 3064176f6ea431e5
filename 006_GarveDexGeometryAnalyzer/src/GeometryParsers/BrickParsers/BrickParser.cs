/*
 * Brick parser that reuses the beam parsing logic unchanged, passing the frame adjuster straight
 * to the base BeamParser.
 */
using GarveDex.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations;
using GarveDex.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations.PositionVectorsCalculators.PositionVectorsByFrameCorrection;

namespace GarveDex.GeometryAnalyzer.GeometryParsers.BrickParsers;

public class BrickParser : BeamParser
{
    public BrickParser(IPositionVectorsByFrameAdjuster positionVectorsByFrameAdjuster) : base(positionVectorsByFrameAdjuster)
    {
    }
}
