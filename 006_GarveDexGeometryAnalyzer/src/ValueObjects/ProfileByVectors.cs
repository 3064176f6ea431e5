namespace GarveDex.GeometryAnalyzer.ValueObjects;

/// <summary>
/// The contour of a parsed element in its frame; nothing in the program reads it yet.
/// </summary>
public class ProfileByVectors
{
}
