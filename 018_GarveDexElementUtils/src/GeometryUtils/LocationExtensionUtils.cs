/*
 * Reads, adjusts and rewrites the location lines of curve-based Revit elements. Two readers return
 * the location curve with category-specific corrections: generic models are lifted by their
 * free-host offset, structural framing endpoints are recalculated by BeamUtils, and other
 * categories come back unchanged. The writers copy, relocate or split an element by assigning new
 * bound lines to its LocationCurve, which modifies the document and so needs an open transaction.
 * Every method catches exceptions, returning null, false or nothing instead.
 */
using System;
using GarveDex.Geometry;
using GarveDex.Utilities.Extensions;
using Autodesk.Revit.DB;

namespace GarveDex.ElementUtils.GeometryUtils;

public class LocationExtensionUtils
{
    public static Curve GetLocationCurveCurveRecalculated(Element element)
    {
        try
        {
            // A missing category returns null before any geometry is read; a null element also
            // ends as null through the outer catch.
            if (element.Category == null)
            {
                return null;
            }
            var curve = element.GetLocationCurveCurve()!;

            if (element.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_GenericModel)
            {
                try
                {
                    // Example: endpoints at Z 0 and Z 3 with an offset of 2 give a line from Z 2
                    // to Z 5. If reading the parameter or building the line throws, the inner
                    // catch falls through to the checks below.
                    var value = element.GetParameterValueAsDoubleNotNullable(BuiltInParameter.INSTANCE_FREE_HOST_OFFSET_PARAM);

                    var startPoint = CurveUtils.GetEndPoint(curve, 0);
                    var endPoint = CurveUtils.GetEndPoint(curve, 1);

                    return LineUtils.NewLineBound(startPoint.GetXYZWithZ(startPoint.Z + value),
                        endPoint.GetXYZWithZ(endPoint.Z + value));
                }
                catch
                {
                    // ignored
                }
            }

            if (element.Category.Id.IntOrLong() != GlobalConstantsCategories.StructuralFraming)
            {
                return curve;
            }

            // Both endpoints are recalculated independently by BeamUtils.RecalculateBeamPoint and
            // then joined into a new bound line.
            var startBeamPoint = BeamUtils.RecalculateBeamPoint(element, CurveUtils.GetEndPoint(curve, 0));
            var endBeamPoint = BeamUtils.RecalculateBeamPoint(element, CurveUtils.GetEndPoint(curve, 1));

            return LineUtils.NewLineBound(startBeamPoint, endBeamPoint);
        }
        catch (Exception)
        {
        }

        return null;
    }

    public static Curve GetLocationCurveCurveRecalculatedToBottom(Element element)
    {
        try
        {
            // Here a null element is handled explicitly by the null-conditional check.
            if (element?.Category == null)
            {
                return null;
            }
            var curve = element.GetLocationCurveCurve()!;

            if (element.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_GenericModel)
            {
                try
                {
                    var value = element.GetParameterValueAsDoubleNotNullable(BuiltInParameter.INSTANCE_FREE_HOST_OFFSET_PARAM);

                    var startPoint = CurveUtils.GetEndPoint(curve, 0);
                    var endPoint = CurveUtils.GetEndPoint(curve, 1);

                    return LineUtils.NewLineBound(startPoint.GetXYZWithZ(startPoint.Z + value),
                        endPoint.GetXYZWithZ(endPoint.Z + value));
                }
                catch
                {
                    // ignored
                }
            }

            if (element.Category.Id.IntOrLong() != GlobalConstantsCategories.StructuralFraming)
            {
                return curve;
            }

            // Same flow as GetLocationCurveCurveRecalculated, except that framing endpoints go
            // through RecalculateBeamPointToBottomFace.
            var startBeamPoint = BeamUtils.RecalculateBeamPointToBottomFace(element, CurveUtils.GetEndPoint(curve, 0));
            var endBeamPoint = BeamUtils.RecalculateBeamPointToBottomFace(element, CurveUtils.GetEndPoint(curve, 1));

            return LineUtils.NewLineBound(startBeamPoint, endBeamPoint);
        }
        catch (Exception)
        {
        }

        return null;
    }

    public static Element CopyElementOfLocationLine(Element pipe, XYZ point1, XYZ point2)
    {
        try
        {
            Element newPipe = null;
            var doc = pipe.Document;

            var point = CurveUtils.GetEndPoint(LocationUtils.GetLocationCurveCurve(pipe) as Line, 0);

            // The copy is translated by the vector from the current start point to point1, so its
            // start lands on point1 before the curve is reset; for example, start (0,0,0) and
            // point1 (5,2,0) give the vector (5,2,0).
            var vector = point1 - point;

            newPipe = TransformationUtils.CopyElement(pipe, vector);

            if (newPipe != null)
            {
                try
                {
                    newPipe.GetLocationCurve().Curve = LineUtils.NewLineBound(point1, point2);
                }
                catch
                {
                    // If the new line can't be assigned, the copy is deleted and the exception is
                    // rethrown, so the outer catch returns null without leaving an extra copy in
                    // the document.
                    doc.Delete(newPipe.Id);
                    throw;
                }
            }

            DocumentRefreshUtils.RegenerateWithRefreshActiveView(doc);
            return newPipe;
        }
        catch (Exception)
        {
        }

        return null;
    }

    public static void ChangeLocationLine(Element element, XYZ point1, XYZ point2)
    {
        try
        {
            // When Location is not a LocationCurve the cast yields null, the assignment throws and
            // the exception is swallowed, leaving the element unchanged.
            var location = element.Location as LocationCurve;
            location.Curve = LineUtils.NewLineBound(point1, point2);
        }
        catch (Exception)
        {
        }
    }

    public static Element SplitElement(Element element, XYZ point)
    {
        try
        {
            Element newPipe = null;
            var doc = element.Document;

            var curve = LocationUtils.GetLocationCurveCurve(element);
            XYZ startPoint = CurveUtils.GetEndPoint(curve, 0), endPoint = CurveUtils.GetEndPoint(curve, 1);
            var projectPoint = curve.GetPointProjected(point);

            // The split happens only when the point lies within 0.001 of the curve and more than
            // 0.001 from both ends; otherwise nothing changes and null is returned.
            if (projectPoint.DistanceTo(point) < 0.001 && projectPoint.DistanceTo(startPoint) > 0.001 &&
                projectPoint.DistanceTo(endPoint) > 0.001)
            {
                var original = LocationUtils.GetLocationCurveCurve(element) as Line;
                var location = element.GetLocationCurve();

                if (original != null)
                {
                    // Example: a line from (0,0,0) to (10,0,0) split at (4,0,0) is shortened to
                    // 0–4, copied by the vector (4,0,0), and the copy's line is then set to 4–10.
                    var line = LineUtils.NewLineBound(startPoint, projectPoint);
                    location.Curve = line;

                    DocumentRefreshUtils.RegenerateDocument(doc);
                    var vector = LineUtils.GetEndPoint(line, 1) - LineUtils.GetEndPoint(line, 0);

                    try
                    {
                        newPipe = TransformationUtils.CopyElement(element, vector);

                        if (newPipe != null)
                        {
                            var newLocation  = newPipe.GetLocationCurve();

                            var newLine = LineUtils.NewLineBound(projectPoint, endPoint);

                            newLocation.Curve = newLine;
                        }
                    }
                    catch
                    {
                        // On failure the copy is removed if it is still valid and the original
                        // line is restored before rethrowing, so the element ends as it started
                        // and the method returns null.
                        if (newPipe != null && newPipe.IsValidObject)
                        {
                            doc.Delete(newPipe.Id);
                        }
                        location.Curve = original;
                        throw;
                    }
                    DocumentRefreshUtils.RegenerateDocument(doc);
                }
            }

            return newPipe;
        }
        catch (Exception)
        {
        }

        return null;
    }

    public static bool CheckIfFamilyIsPointBased(Element symbol)
    {
        var isPointBased = false;
        try
        {
            // Returns true only for a FamilySymbol whose family reports
            // FamilyHostingBehavior.None; other elements, a null family or an exception give
            // false.
            if (symbol is FamilySymbol symbolType)
            {
                if (symbolType.Family != null)
                {
                    var hostingBehavior = symbolType.Family.GetFamilyHostingBehavior();
                    if (hostingBehavior == FamilyHostingBehavior.None)
                    {
                        isPointBased = true;
                    }
                }
            }
        }
        catch
        {
        }

        return isPointBased;
    }
}
