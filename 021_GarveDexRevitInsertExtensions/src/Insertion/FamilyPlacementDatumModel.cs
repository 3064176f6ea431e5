using Autodesk.Revit.DB;

namespace GarveDex.Revit.InsertExtensions.Insertion;

/// <summary>
/// How a family is placed on a face: its hand runs along the face, its face normal away from it.
/// </summary>
public static class FamilyPlacementDatumModel
{
    /// <summary>
    /// On a vertical pipe or duct the hand of a detail runs up.
    /// </summary>
    public static XYZ GetVerticalMepHand() => XYZ.BasisZ;
}

public class FamilyPlacementDatumModelInstance
{
    public FamilyPlacementDatumModelInstance(FamilySymbol familySymbol)
    {
        FamilySymbol = familySymbol;
    }

    public FamilySymbol FamilySymbol { get; }

    /// <summary>
    /// The normal of the face to place the family on so that it faces the direction with its hand along the
    /// hand given: the direction without its part along the hand.
    /// </summary>
    public XYZ GetNeededFaceNormal(XYZ direction, XYZ hand)
    {
        var normal = direction - hand * direction.DotProduct(hand);
        return normal.IsZeroLength() ? direction : normal.Normalize();
    }
}
