using Autodesk.Revit.DB;

namespace GarveDex.Revit.InsertExtensions.Model.Hosts;

/// <summary>
/// A pipe, duct or fabrication run that hangers and other details go on.
/// </summary>
public interface IMepHost
{
    bool IsVertical();

    bool IsVertical(XYZ pointOnHost);

    /// <summary>
    /// Level, from the point on a vertical host towards the connected element; null where it is not vertical.
    /// </summary>
    XYZ CalculateDirectionToConnectedElement(XYZ pointOnHost, Element connectedElement, Face anyFaceOfConnectedElement, Transform linkedFileTransform);
}
