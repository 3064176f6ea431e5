/*
 * Brick parse result that only carries a parsed beam.
 */
using GarveDex.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;

namespace GarveDex.GeometryAnalyzer.GeometryParsers.BrickParsers;

public class ParsedBrick : IParsedBrick
{
    public IParsedBeam ParsedBeam {get; set;}
}
