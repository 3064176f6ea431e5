/*
 * Wraps framing members, parts, pipes or ducts and fabrication runs as hosts, each constructor
 * passing the element, the project document and the delay flag to ElementHost unchanged. MepHost
 * alone adds behaviour: it tells whether its length curve lies along the Z axis and, for such a
 * host, finds a level direction towards a connected element's face.
 */
using Autodesk.Revit.DB;
using GarveDex.Geometry;
using GarveDex.Revit.InsertExtensions.Model.Base;

namespace GarveDex.Revit.InsertExtensions.Model.Hosts;

/// <summary>
/// A beam, brace or other structural framing member.
/// </summary>
public class StructuralFramingHost : ElementHost
{
    public StructuralFramingHost(Element instance, Document currentProjectDocument, bool delayConstruct = false)
        : base(instance, currentProjectDocument, delayConstruct)
    {
    }
}

/// <summary>
/// A part (of a wall, floor or roof layer).
/// </summary>
public class PartHost : ElementHost
{
    public PartHost(Element instance, Document currentProjectDocument, bool delayConstruct = false)
        : base(instance, currentProjectDocument, delayConstruct)
    {
    }
}

/// <summary>
/// A pipe or duct.
/// </summary>
public class MepHost : ElementHost, IMepHost
{
    public MepHost(Element instance, Document currentProjectDocument, bool delayConstruct = false)
        : base(instance, currentProjectDocument, delayConstruct)
    {
    }

    public bool IsVertical()
    {
        // A host without a length curve is never vertical.
        return LengthCurve != null && VectorUtils.IsVectorsEqualAnySide(LengthCurve.Direction, XYZ.BasisZ);
    }

    public bool IsVertical(XYZ pointOnHost)
    {
        return IsVertical();
    }

    public XYZ CalculateDirectionToConnectedElement(XYZ pointOnHost, Element connectedElement, Face anyFaceOfConnectedElement, Transform linkedFileTransform)
    {
        if (!IsVertical() || anyFaceOfConnectedElement == null)
            return null;
        var transform = linkedFileTransform ?? Transform.Identity;
        // The face belongs to the connected element's document, so the point is first taken into
        // that document's coordinates and the projection brought back with the transform; with no
        // transform, the identity is used for both steps.
        var projected = anyFaceOfConnectedElement.Project(transform.Inverse.OfPoint(pointOnHost));
        if (projected == null)
            return null;
        var direction = transform.OfPoint(projected.XYZPoint) - pointOnHost;
        // Z is dropped to keep the direction level; a face point straight above or below leaves a
        // zero vector, which gives null.
        direction = new XYZ(direction.X, direction.Y, 0);
        return direction.IsZeroLength() ? null : direction.Normalize();
    }
}

/// <summary>
/// A fabrication part run.
/// </summary>
public class FabricationMepHost : MepHost
{
    public FabricationMepHost(Element instance, Document currentProjectDocument, bool delayConstruct = false)
        : base(instance, currentProjectDocument, delayConstruct)
    {
    }
}
