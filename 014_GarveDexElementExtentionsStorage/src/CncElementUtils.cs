/*
 * Turns Revit family instances into CNCElement records and then, for one analyzed member, finds
 * which other members meet it and where. ExtractLocationCurvesForTrussMembers builds the list and
 * tags each record with the member type the caller gives. GetIntersectingMembers walks such a
 * list, finds a meeting point with each other curve and returns a new CNCElement for each hit.
 * Each hit is filled with connection data from CncConnectionUtils.GetConnectionType and a slope
 * between the two curve directions. Both methods read the curves and instances held on the
 * records, so the records must be built before intersections are requested.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Visual;
using Autodesk.Revit.UI;
using GarveDex.ElementUtils;
using GarveDex.ElementUtils.StorageClasses;
using GarveDex.Geometry;
using GarveDex.Utilities;
using GarveDex.ElementExtentions.StorageClasses.CNC.DataClasses;
using GarveDex.ElementExtentions.StorageClasses.CNC.DataClasses.Connections;
using System.Linq;
using System;

namespace GarveDex.ElementExtentions.StorageClasses.CNC;
/// <summary>
/// A class for the cnc data extraction form revit family.
/// </summary>
public static class CncElementUtils
{
    #region EXTRACT_CNC_FROM_MODEL
    ///<summary>
    /// Extracts all truss members, except outer plates.
    ///</summary>
    public static List<CNCElement> ExtractLocationCurvesForTrussMembers(List<FamilyInstance> members,
        CNCElementType cncElementType,
        Func<List<CNCElement>,List<CNCElement>>? postAction=null)
    {
        List<CNCElement> eLis = new();
        // An exception ends the loop and is shown to the user. Elements built before it are kept
        // and still passed to postAction.
        try
        {
            foreach (FamilyInstance i in members)
            {
                if (i != null)
                {
                    // Create may return null for an instance it cannot wrap; such instances are
                    // skipped silently, as are null entries in members.
                    CNCElement E = CNCElement.Create(i);
                    if (E != null)
                    {
                        // The caller's type replaces whatever type Create assigned, so one call
                        // tags every produced element with the same type.
                        E.MemberType = cncElementType;
                        eLis.Add(E);
                    }
                }
            }
        }
        catch (Exception e)
        {
            TaskDialog.Show("Error", e.Message);
        }
        // postAction receives the built list and its return value becomes the result, so it may
        // filter, reorder or replace the list entirely.
        if (postAction!=null)
            eLis=postAction(eLis);
        return eLis;
    }
    #endregion
    #region INTERSECTING_MEMBERS
    ///<summary>
    /// Returns all members, intersecting with the analyzed member.
    ///</summary>
    public static List<CNCElement> GetIntersectingMembers(CNCElement analyzedMemeber,
        List<CNCElement> allMembers, 
        CncType cncExportType,
        XYZ studBasis, 
        bool includeIntersectionsWithSameDistance = true, 
        bool includeEndToEndOnSameLine = false)
    {
        List<CNCElement> retValues = new();
        try
        {
            CNCElement? result;
            Curve analyzedItemCurve = analyzedMemeber.CurveOfInstance;
            // The analyzed curve's start and end are read once and reused for every candidate,
            // both in the on-curve tests and in the slope vector.
            XYZ S_1 = CurveUtils.GetEndPoint(analyzedItemCurve, 0);
            XYZ E_1 = CurveUtils.GetEndPoint(analyzedItemCurve, 1);
            foreach (CNCElement i in allMembers)
            {
                if (i != null)
                {
                    Curve curve = i.CurveOfInstance;
                    // Candidates without a curve or an instance are skipped, and so is the
                    // analyzed member itself, matched by element id.
                    if (curve != null)
                        if (
                            (i.InstanceElement != null)
                            && (i.InstanceElement.Id != analyzedMemeber.InstanceElement.Id)
                            )
                        {
                            // IsIntersectionAllowed returns true for every pair, so every
                            // remaining candidate reaches the geometric tests whatever
                            // includeEndToEndOnSameLine is.
                            if (includeEndToEndOnSameLine || IsIntersectionAllowed(i.MemberType, analyzedMemeber.MemberType))
                            {
                                XYZ S_2 = CurveUtils.GetEndPoint(curve, 0);
                                XYZ E_2 = CurveUtils.GetEndPoint(curve, 1);

                                // An end-to-end contact is flagged when either end of one curve
                                // lies on the other curve within 0.001 model units. The two
                                // directions are kept apart because the fallback below treats them
                                // differently.
                                bool isOnOtherCurve = CurveUtils.IsOnCurve(curve, S_1, 0.001) || CurveUtils.IsOnCurve(curve, E_1, 0.001);
                                bool isOnAnalyzedCurve = CurveUtils.IsOnCurve(analyzedItemCurve, S_2, 0.001) || CurveUtils.IsOnCurve(analyzedItemCurve, E_2, 0.001);
                                bool isEndToEndConnection = isOnAnalyzedCurve || isOnOtherCurve;
                                bool isIntersectingMiddleSIdeToMiddle = false;
                                // A stud touched by neither end counts as a middle-to-middle
                                // crossing. The flag is set before any point is known and is
                                // stored only if a point is found.
                                if (!isEndToEndConnection && i.MemberType == CNCElementType.Stud)
                                    isIntersectingMiddleSIdeToMiddle = true;

                                XYZ? intersection = IntersectionUtils.GetIntersectPointFirst(analyzedItemCurve, curve);
                                // The fallback runs only when the direct curve intersection finds
                                // nothing but an end lies on the other curve, and only when both
                                // curves are lines; other curve kinds in this case yield no
                                // result.
                                if (intersection == null && isEndToEndConnection)
                                {
                                    if (analyzedItemCurve as Line is Line analized)
                                    {
                                        if (curve as Line is Line otherLine)
                                        {
                                            // The lines are intersected as unbound lines, so an
                                            // end that stops just short of the other member still
                                            // resolves to where the extended lines cross.
                                            intersection = IntersectionUtils.GetLinesIntersectionPoint(analized, otherLine,
                                                CurveToCurveIntersectionType.Unbound);
                                            if (intersection == null)
                                            {
                                                // If the unbound intersection also gives nothing,
                                                // the touching end becomes the point. The analyzed
                                                // member's end is projected onto the other curve;
                                                // otherwise the other member's end is used as is.
                                                // Example: analyzed line (0,0,0)-(10,0,0) and a stud
                                                // whose start S_2 is (4,0,0); with no point found
                                                // earlier, intersection becomes (4,0,0).
                                                if (isOnOtherCurve)
                                                {
                                                    if (CurveUtils.IsOnCurve(curve, S_1, 0.001))
                                                    {
                                                        intersection = ProjectionUtils.GetPointProjected(curve, S_1);
                                                    }
                                                    else
                                                    {
                                                        intersection = ProjectionUtils.GetPointProjected(curve, E_1);
                                                    }
                                                }
                                                else if (isOnAnalyzedCurve)
                                                {
                                                    if (CurveUtils.IsOnCurve(analyzedItemCurve, S_2, 0.001))
                                                    {
                                                        intersection = S_2;
                                                    }
                                                    else
                                                    {
                                                        intersection = E_2;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                if (intersection != null)
                                {
                                    // With includeIntersectionsWithSameDistance false, a candidate
                                    // is dropped when a result already collected has its
                                    // PointOfInstance within 0.001 of the new point. The first
                                    // member in allMembers order therefore wins at a shared point.
                                    if (includeIntersectionsWithSameDistance || 
                                        !retValues.Any(x=>x.PointOfInstance.DistanceTo(intersection)<0.001))
                                    {
                                        // The record describes the intersecting member (its
                                        // instance, type, curve and tag) but carries the analyzed
                                        // member's parent, no command and an empty code.
                                        result = new(analyzedMemeber.ParentElement,
                                               i.InstanceElement,
                                               i.MemberType,
                                               i.CurveOfInstance,
                                               intersection,
                                               CncCommand.NONE, 
                                               "",
                                               i.Tag
                                               );
                                        // GetConnectionType classifies the pair and returns,
                                        // through out parameters, the vector from the connection
                                        // and which ends take part; these are copied onto the
                                        // result below.
                                        result.TypeOfConnection = CncConnectionUtils.GetConnectionType(analyzedMemeber, i,
                                           out XYZ vectorFromConnection,
                                           out bool isintersectingEndWithOther,
                                           out bool hostMemberConnectsWithEndPoint,
                                           out bool thisIntersectingMemberConnectsWithEndPoint,
                                           cncExportType,
                                           studBasis,
                                           includeEndToEndOnSameLine);
                                        result.VectorFromConnection = vectorFromConnection;
                                        result.IsIntersectingEndWithOther = isintersectingEndWithOther;
                                        result.IsItersectingMidleWithMiddle = isIntersectingMiddleSIdeToMiddle;
                                        result.ThisIntersectingMemberConnectsWithEndPoint = thisIntersectingMemberConnectsWithEndPoint;
                                        result.HostMemberConnectsWithEndPoint = hostMemberConnectsWithEndPoint;
                                        // Slope is the angle AngleUtils.GetRealAngle gives between
                                        // the start-to-end vectors of the analyzed curve and the
                                        // intersecting curve.
                                        result.Slope =
                                            AngleUtils.GetRealAngle(
                                                VectorUtils.GetVector(S_1,
                                                    E_1),
                                                VectorUtils.GetVector(S_2,
                                                    E_2));
                                        retValues.Add(result);
                                    }
                                    
                                }
                            }
                        }
                }

            }
            return retValues;
        }
        catch { }
        return null;
    }
    ///<summary>
    /// Analyzes if the intersection is allowed - if the points can connect, or if that combination isnt allowed.
    ///</summary>
    public static bool IsIntersectionAllowed(CNCElementType first, CNCElementType second)
    {        
        return true;
    }
    #endregion
}
