using Autodesk.Revit.DB;

namespace GarveDex.Revit.InsertExtensions.Intersections.Validators;

/// <summary>
/// Which sides of its host a detail tied to a connected element may go on.
/// </summary>
public interface IPlaceOnHostSideValidator
{
    bool IsAllowedToPlaceOnHostSide(XYZ faceSearchingDirection);

    /// <summary>
    /// From the host towards the connected element; null where that is not known.
    /// </summary>
    XYZ GetVectorToConnectedElement();
}
