using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using GarveDex.Geometry;
using GarveDex.Revit.InsertExtensions.Intersections.Validators;
using GarveDex.Revit.InsertExtensions.Model.Hosts;
using Location = GarveDex.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop.Location;

namespace GarveDex.Revit.InsertExtensions.Model.Base;

/// <summary>
/// A link that an element of a host comes from.
/// </summary>
public class LinkedInstanceInfo
{
    public LinkedInstanceInfo(RevitLinkInstance revitLinkInstance)
    {
        RevitLinkInstance = revitLinkInstance;
    }

    public RevitLinkInstance RevitLinkInstance { get; }
}

/// <summary>
/// The element of a host, in the project document or in a link.
/// </summary>
public class HostElement
{
    public HostElement(Element instance, Document currentProjectDocument, LinkedInstanceInfo linkedInstance = null)
    {
        Instance = instance;
        CurrentProjectDocument = currentProjectDocument;
        LinkedInstance = linkedInstance;
    }

    public Element Instance { get; }

    public Document CurrentProjectDocument { get; }

    public LinkedInstanceInfo LinkedInstance { get; }

    /// <summary>
    /// The transform that places the element in the project: the link's, identity for the project's own.
    /// </summary>
    public Transform GetLinkedTransform()
    {
        return LinkedInstance?.RevitLinkInstance?.GetTransform() ?? Transform.Identity;
    }
}

/// <summary>
/// A host made of one element: its dimension lines are the extent of the element's geometry along its
/// location line (length), across it to its right (width) and up (height).
/// </summary>
public class ElementHost : ElementHostBase
{
    public ElementHost(Element instance, Document currentProjectDocument, bool delayConstruct = false)
    {
        if (!delayConstruct)
        {
            Construct(instance, currentProjectDocument, true);
        }
    }

    public HostElement Element { get; private set; }

    public Document CurrentProjectDocument => Element.CurrentProjectDocument;

    /// <summary>
    /// The element's location line where it has one, else its length dimension line.
    /// </summary>
    public Line RealLengthLocationLine => Element.Instance.GetLocationCurveLine() ?? LengthCurve;

    public override BuiltInCategory Category => (BuiltInCategory)(Element.Instance.Category?.Id.Value ?? (long)BuiltInCategory.INVALID);

    public override List<FaceAndTransfom> AllFaces =>
        SolidUtilities.GetSolidsAndTransforms(Element.Instance, new Options { ComputeReferences = true })
            .SelectMany(x => x.Solid.Faces.Cast<Face>().Select(f => new FaceAndTransfom(f, x.T) { Element = Element.Instance }))
            .ToList();

    /// <summary>
    /// The host of the element: a structural framing, MEP, fabrication or part host by its kind.
    /// </summary>
    public static ElementHost GetObjectHost(Element element, bool construct)
    {
        var doc = element.Document;
        switch (element)
        {
            case FabricationPart:
                return new FabricationMepHost(element, doc, !construct);
            case MEPCurve:
                return new MepHost(element, doc, !construct);
            case Part:
                return new PartHost(element, doc, !construct);
        }

        if (CategoryIs(element, BuiltInCategory.OST_StructuralFraming))
            return new StructuralFramingHost(element, doc, !construct);
        return new ElementHost(element, doc, !construct);
    }

    private static bool CategoryIs(Element element, BuiltInCategory category) => element.Category?.Id.Value == (long)category;

    protected void Construct(Element instance, Document currentProjectDocument, bool computeDimensionLines)
    {
        Element = new HostElement(instance, currentProjectDocument);
        if (!computeDimensionLines)
            return;

        var hand = GetLocationLineDirection();
        var facing = GetFacingOrientation();
        var up = facing.CrossProduct(hand).Normalize();
        var origin = XYZ.Zero;
        var vertices = GetVertexes().ToList();
        var facingPlane = PlaneUtils.NewPlane(facing, origin);
        var handPlane = PlaneUtils.NewPlane(hand, origin);
        var heightPlane = PlaneUtils.NewPlane(up, origin);
        LengthCurve = OrientLike(GetDimensionLine(facingPlane, heightPlane, vertices), hand);
        HeightCurve = OrientLike(GetDimensionLine(handPlane, facingPlane, vertices), up);
        WidthCurve = OrientLike(GetDimensionLine(heightPlane, handPlane, vertices), facing);
        Center = GetCenterPoint(LengthCurve, WidthCurve, HeightCurve, origin);
        MoveDimensionLinesToPoint(Center);
    }

    private static Line OrientLike(Line line, XYZ direction)
    {
        return line.Direction.DotProduct(direction) < 0 ? line.ReverseLine() : line;
    }

    /// <summary>
    /// The corners of the element's solids, else of its bounding box, with its location's points.
    /// </summary>
    private IEnumerable<XYZ> GetVertexes()
    {
        var points = new List<XYZ>();
        foreach (var solid in SolidUtilities.GetSolidsAndTransforms(Element.Instance))
            foreach (Edge edge in solid.Solid.Edges)
                points.AddRange(edge.AsCurve().Tessellate().Select(solid.T.OfPoint));

        if (points.Count == 0 && Element.Instance.get_BoundingBox(null) is BoundingBoxXYZ box)
        {
            points.Add(box.Min);
            points.Add(box.Max);
        }

        var curve = Element.Instance.GetLocationCurveCurve();
        if (curve != null)
        {
            points.Add(curve.GetEndPoint(0));
            points.Add(curve.GetEndPoint(1));
        }

        return points;
    }

    public virtual Line GetLocationLine()
    {
        return Element.Instance.GetLocationCurveLine();
    }

    /// <summary>
    /// Along the location line; for an element without one, along its hand (an instance's) or the X axis.
    /// </summary>
    public virtual XYZ GetLocationLineDirection()
    {
        var line = GetLocationLine();
        if (line != null)
            return line.Direction;
        return (Element.Instance as FamilyInstance)?.HandOrientation ?? XYZ.BasisX;
    }

    public virtual XYZ GetLocationLineDirection(XYZ pointOnHost)
    {
        return GetLocationLineDirection();
    }

    /// <summary>
    /// Across the host to its right, level: opposite an instance's facing side, else right of its length direction.
    /// </summary>
    public virtual XYZ GetFacingOrientation()
    {
        var hand = GetLocationLineDirection();
        var facing = (Element.Instance as FamilyInstance)?.FacingOrientation;
        if (facing != null && !facing.IsZeroLength() && facing.CrossProduct(hand).GetLength() > 1e-6)
            return -(facing - hand * facing.DotProduct(hand)).Normalize();
        var right = hand.CrossProduct(XYZ.BasisZ);
        return right.IsZeroLength() ? -XYZ.BasisY : right.Normalize();
    }

    public override List<Element> GetElementsInBoundingBox()
    {
        var doc = Element.Instance.Document;
        return new FilteredElementCollector(doc)
            .WherePasses(new BoundingBoxIntersectsFilter(GetOutline()))
            .Where(x => x.Id != Element.Instance.Id)
            .ToList();
    }

    public override List<ElementId> GetHostId() => new List<ElementId> { Element.Instance.Id };

    /// <summary>
    /// Whether the point lies within the host's extent along its three dimension lines.
    /// </summary>
    public bool IsPointInsideHost(XYZ point)
    {
        const double tolerance = 1e-6;
        return point != null && GetDefiningLines().All(line =>
            System.Math.Abs((point - Center).DotProduct(line.Direction)) <= line.Length / 2 + tolerance);
    }

    /// <summary>
    /// The direction a detail's hand runs along on the face found by the searching direction: along the host, or
    /// across it on an end face.
    /// </summary>
    public XYZ GetReferenceDirection(XYZ faceSearchingDirection, Location location, IPlaceOnHostSideValidator placeOnHostSideValidator, bool reverseBeam)
    {
        if (VectorUtils.IsVectorsEqualAnySide(faceSearchingDirection.Normalize(), LengthCurve.Direction))
            return WidthCurve.Direction;
        return LengthCurve.Direction;
    }
}
