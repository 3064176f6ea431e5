using System;
using Autodesk.Revit.DB;
using GarveDex.ElementExtentions.StorageClasses.CNC.DataClasses;

namespace GarveDex.ElementExtentions.StorageClasses.CNC;

/// <summary>
/// The members of one frame (a wall, floor, truss...) that go to one CNC export, with the frame's mark and the
/// command settings of the machine.
/// </summary>
public class CNCElementCollection
{
    public const string LabelNormal = "LABEL_NRM";
    public const string LabelInverted = "LABEL_INV";

    public CNCElementCollection(Element parentElement, DocumentContainer docHolder, string sortMark, Func<CncCommand, CncCommandInfo> getCncCommandInfo)
    {
        ParentElement = parentElement;
        DocHolder = docHolder;
        FM_SortMark = sortMark;
        GetCncCommandInfo = getCncCommandInfo;
    }

    public Element ParentElement { get; }

    public DocumentContainer DocHolder { get; }

    public string FM_SortMark { get; set; }

    public CncExportFileFormat exportFileFormat { get; set; }

    /// <summary>
    /// The command settings of the machine; its target is the export configuration that holds them.
    /// </summary>
    public Func<CncCommand, CncCommandInfo> GetCncCommandInfo { get; }

    /// <summary>
    /// The direction of the frame's location line, from its start to its end; null where it has none.
    /// </summary>
    public static XYZ GetLeftToRightVectorOfParentElement(Element parentElement)
    {
        var curve = (parentElement?.Location as LocationCurve)?.Curve;
        if (curve == null)
            return null;
        return (curve.GetEndPoint(1) - curve.GetEndPoint(0)).Normalize();
    }

    /// <summary>
    /// The label side of a member: inverted where the member runs against the frame's left to right direction,
    /// and the other way round when the labels are to be inverted.
    /// </summary>
    public string GetLabel(CNCElement member, XYZ leftToRightVector, bool isInverseLabels)
    {
        var curve = member?.CurveOfInstance;
        var isInverted = false;
        if (curve != null && leftToRightVector != null)
        {
            var direction = curve.GetEndPoint(1) - curve.GetEndPoint(0);
            isInverted = direction.DotProduct(leftToRightVector) < -1e-9;
        }

        return isInverted != isInverseLabels ? LabelInverted : LabelNormal;
    }
}
