using Autodesk.Revit.DB;
using GarveDex.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using GarveDex.GeometryAnalyzer.Models;

namespace GarveDex.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.AlongSideCutParsers;

public static class AlongSideCutParser
{
    /// <summary>
    /// The planes on the left and right of the side a cut along the element is on.
    /// </summary>
    public static void GetSidePlanes(IParsedElement element, CutInfo cut, Plane positionPlane, out Plane left, out Plane right)
    {
        element.BP.FindLeftRightSidePlanesForCutPosition(positionPlane, out left, out right);
    }
}
