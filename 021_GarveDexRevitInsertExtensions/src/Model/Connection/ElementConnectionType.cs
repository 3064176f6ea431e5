namespace GarveDex.Revit.InsertExtensions.Model.Connection;

/// <summary>
/// How a detail is tied to the element it connects: found at its point (Standard), or given by its host's joins
/// and intersections (ByHost).
/// </summary>
public enum ElementConnectionType
{
    Standard,
    ByHost
}
