/*
 * Declares a type that holds a parsed beam, which callers may replace.
 */
namespace GarveDex.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;

public interface IParsedBrick
{
    IParsedBeam ParsedBeam { get; set; }
}
