using GarveDex.Revit.InsertExtensions.Insertion;
using Autodesk.Revit.DB;
using GarveDex.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using GarveDex.Revit.InsertExtensions.Model.Base;
using GarveDex.Revit.InsertExtensions.Model.DTOs;

namespace GarveDex.Revit.InsertExtensions.Insertion.SmartRotateFlip;

/// <summary>
/// Where a detail sits at a butt join of its host with another element (L, T and other joins at an end), turns
/// its facing side towards that element.
/// </summary>
public class AdditionalFliperOnLTAndButtAndOtherConnections
{
    public void FlipRotateIfNeeded(SDRule rule, FamilyInstance instance, InsertInfo insertInfo, ElementHost elementHost)
    {
        var joint = insertInfo?.Insertion?.HostConnectionEndData;
        var towardsJoined = joint?.DirectionFromIntersectionToConnectedElement;
        if (instance == null || joint?.IsButtJoin != true || towardsJoined == null || !instance.CanFlipFacing)
            return;

        if (instance.FacingOrientation.DotProduct(towardsJoined) < 0)
        {
            instance.flipFacing();
        }
    }
}
