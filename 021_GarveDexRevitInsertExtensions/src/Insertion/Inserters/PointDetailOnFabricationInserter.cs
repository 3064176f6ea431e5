/*
 * Places point-based family instances on fabrication parts. FindInsertPosition builds an
 * approximate solid for the host part, casts the face searching line through it and takes the
 * farthest face hit as the insertion point. It falls back to the layout location when no solid can
 * be built. InsertPointDetailCreateInstance then hosts the instance on a temporary reference plane
 * that runs through that point, normal to the search line. CopyDimensionParameters pairs three
 * size parameters between a detail and its host.
 */
using Autodesk.Revit.Creation;
using Autodesk.Revit.DB;
using GarveDex.ElementUtils;
using GarveDex.Geometry;
using GarveDex.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using GarveDex.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using GarveDex.Revit.InsertExtensions.Model.Base;
using GarveDex.Revit.InsertExtensions.Model.DTOs;
using GarveDex.Revit.InsertExtensions.Model.Interfaces;
using FabricationPart = Autodesk.Revit.DB.FabricationPart;
using Line = Autodesk.Revit.DB.Line;

namespace GarveDex.Revit.InsertExtensions.Insertion.Inserters;

public class PointDetailOnFabricationInserter : DetailInserter
{
    private readonly SDRule _sdRule;

    public PointDetailOnFabricationInserter(ElementHost elementHost,
        IDetailsLayouter detailLayouter,
        SDRule rule) : base(
        elementHost, detailLayouter)
    {
        _sdRule = rule;
    }

    protected override InsertInfo FindInsertPosition(PointDetailInsertion detailInsertion, XYZ faceSearchingDirection,
        bool topByProject)
    {
        // A null line ends this insertion before any geometry work.
        var faceSearchingLine = GetFaceSearchingLine(detailInsertion, faceSearchingDirection);
        if (faceSearchingLine == null)
        {
            return null;
        }

        var point = (XYZ)null;
        // The host is looked up per location, so system subclasses can supply a different host for
        // each point.
        var tube = GetElementHost(detailInsertion.LayoutLocation);
        var solid = SolidFromFabricationPart.GetSolid(tube?.Element?.Instance as FabricationPart);
        if (solid != null)
        {
            // Points lying off the part are projected onto its length curve and the search line is
            // rebuilt from there, so the line crosses the solid.
            if (!tube.IsPointInsideHost(detailInsertion.LayoutLocation))
            {
                var projectedPoint = tube.LengthCurve.GetPointProjected(detailInsertion.LayoutLocation);
                if (projectedPoint != null)
                {
                    faceSearchingLine = _elementHostBase.GetFaceSearchingLine(projectedPoint, faceSearchingDirection);
                    if (faceSearchingLine == null)
                    {
                        return null;
                    }
                }
            }

            // The host element's linked transform is applied so the intersections are found in
            // this document's coordinates.
            var intersectionPointsWithFaces =
                IntersectionUtils.FindIntersectionsWithFaces(solid,
                    faceSearchingLine,
                    _elementHost.Element.GetLinkedTransform());

            // With a solid available, missing a face means no placement rather than the fallback
            // point.
            if (_elementHostBase.GetFarestFace(faceSearchingLine, intersectionPointsWithFaces, out point) ==
                null ||
                point == null)
            {
                return null;
            }
        }

        // This is reached only when no solid could be built; the layout location is used
        // unchanged.
        if (point == null)
        {
            point = detailInsertion.LayoutLocation;
        }

        // InsertFace stays null. The search line is kept because instance creation takes the plane
        // normal from its direction.
        return new InsertInfo(detailInsertion, null, point, faceSearchingLine);
    }

    protected override FamilyInstance InsertPointDetailCreateInstance(InsertInfo insertInfo,
        FamilySymbol familySymbol,
        ElementHost elementHost,
        XYZ refDirection)
    {
        FamilyInstance instance = null;
        ReferencePlane referencePlane = null;
        try
        {
            // The normal is the search direction, so the instance faces along the line that found
            // the point.
            var plane = Plane.CreateByNormalAndOrigin(insertInfo.FaceSearchingLine.Direction,
                insertInfo.InsertLocation);
            // The reference plane spans 10 internal units each way along the plane's X vector and
            // uses its Y vector as the cut vector.
            referencePlane = _doc.Create.NewReferencePlane(
                plane.Origin + (plane.XVec * 10),
                plane.Origin + plane.XVec * (-10),
                plane.YVec,
                null
            );
            instance = _doc.Create.NewFamilyInstance(referencePlane.GetReference(), insertInfo.InsertLocation,
                refDirection,
                familySymbol);
            // The temporary plane is removed after creation. On an exception, the catch removes it
            // only when no instance was made.
            referencePlane.DeleteElement();
        }
        catch
        {
            // ignored
            if (instance == null && referencePlane != null)
            {
                referencePlane.DeleteElement();
            }
        }

        return instance;
    }

    /// <summary>
    /// Pairs detail parameters named Height, Width and Diameter with host built-in parameters given
    /// as raw enum values, through ParameterUtilsAc.CopyParameter.
    /// </summary>
    public static void CopyDimensionParameters(Element detail, Element host)
    {
        ParameterUtilsAc.CopyParameter(detail, "Height", host, (BuiltInParameter)(-1140930));
        ParameterUtilsAc.CopyParameter(detail, "Width", host, (BuiltInParameter)(-1140929));
        ParameterUtilsAc.CopyParameter(detail, "Diameter", host, (BuiltInParameter)(-1140912));
    }
}
