/*
 * Declares a type that exposes a parsed beam for reading only.
 */
namespace GarveDex.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;

public interface IParsedBeamWithCuts
{
    IParsedBeam ParsedBeam { get; }
}
