/*
 * Joins straight structural beams whose location lines meet. Cope2Beams works out an extension
 * length from both beams' widths and the angle between them. It extends the end of beamTo that
 * lies on beamWith's line in one transaction, then adds the Revit coping and the coping distance
 * in a second one. The MitterBeams overloads test one beam against a list and flag the nearest
 * pair of ends of each overlapping pair as extended. The MitterBeams overloads open no
 * transaction, so they depend on one opened by the caller.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.DB;

using GarveDex.Geometry;
using GarveDex.ElementUtils;

namespace GarveDex.Revit.SortAndCope.Utilities
{
    public class CopingFunctions
    {

        

        public static void Cope2Beams(Autodesk.Revit.DB.Document doc, FamilyInstance beamTo, FamilyInstance beamWith, double copingDistance)
        {
            

            // lineTo stays null when beamTo's location curve is not a straight Line.
            LocationCurve l = beamTo.Location as LocationCurve; 
            Line lineTo =  null;

            if (l.Curve is Line)
            {
                lineTo = l.Curve as Line;
                XYZ PointTo_1 = GarveDex.Geometry.CurveUtils.GetEndPoint(lineTo, 0);
                XYZ PointTo_2 = GarveDex.Geometry.CurveUtils.GetEndPoint(lineTo, 1);
            }

            Transaction trans = new Transaction(doc);

            try
            {
                LocationCurve l2 = beamWith.Location as LocationCurve; 
                if(l2.Curve is Line)
                {
                    Line lineWith = l2.Curve as Line;

                    List<XYZ> intersections;
                    // Only beams whose location lines overlap, as reported by GetIntersections,
                    // get an extension.
                    if (GarveDex.Geometry.IntersectionUtils.GetIntersections(lineWith, lineTo, out intersections) == SetComparisonResult.Overlap)
                    {
                        //GET B

                        object b = ParameterUtilsAc.GetValue(beamWith.Symbol, "b", "bf");
                        // b holds the "b" value of beamWith's type, or "bf" if that is absent.
                        // Half of it is the distance from the beam axis to its side.
                        if (b != null)
                        {
                            double width = (double)b / 2;
                            double length = 0;

                            double angle = GarveDex.ElementUtils.BeamUtils.Angle(beamWith, beamTo);

                            // For a skewed joint, length = halfWidthWith / sin(angle) +
                            // halfWidthTo / tan(angle), with the angle first folded to at most
                            // π/2. Example: widths 0.5 and 0.4 at 120° give 60°, so 0.25/0.866 +
                            // 0.2/1.732 ≈ 0.404. Within 0.001 rad of square, the length is just
                            // 0.25.
                            if (Math.Abs(angle - (Math.PI / 2)) > 0.001)
                            {

                                if(angle > (Math.PI / 2)) angle = Math.PI - angle;

                                length = width / Math.Sin(angle) + (double)ParameterUtilsAc.GetValue(beamTo.Symbol, "b", "bf") / 2 / Math.Tan(angle);


                            }
                            else length = width;

                            trans.Start("Adding Coping");

                            // A projection distance under 0.001 means that end of beamTo lies on
                            // beamWith's line. The start end is tested first. If neither end lies
                            // on the line, the transaction commits with no change.
                            if (Math.Abs(lineWith.Project(lineTo.GetEndPoint(0)).Distance) < 0.001)
                            {
                                SortCopeUtilities.SetStartExtension(beamTo, length);
                            }
                            else if (Math.Abs(lineWith.Project(lineTo.GetEndPoint(1)).Distance) < 0.001)
                            {
                                SortCopeUtilities.SetEndExtension(beamTo, length);
                            }

                            trans.Commit();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure in the extension step rolls back only that step and is not rethrown.
                // The coping step below still runs.
                if (trans.HasStarted())
                    trans.RollBack();
            }

            try
            {
                trans = new Transaction(doc);
                trans.Start("Adding Coping");
                // Unlike the extension step, a failure here rolls back and is rethrown to the
                // caller.
                beamTo.AddCoping(beamWith); 


                // The coping distance is written only when the instance has the
                // STRUCTURAL_COPING_DISTANCE parameter.
                Parameter pCop = ParameterUtilsAc.GetParameter(beamTo, BuiltInParameter.STRUCTURAL_COPING_DISTANCE);
                if (pCop != null)
                    pCop.Set(copingDistance);

                trans.Commit();
            }
            catch
            {
                if (trans.HasStarted())
                    trans.RollBack();
                throw;
            }
        }


        /// <summary>
        /// Returns without changes unless Core.isBeam accepts oBeam. Each beam in lstBeams that
        /// passes isBeam, has a Line location and overlaps oBeam's line is passed on as the first
        /// instance, with oBeam as the second. Exceptions are rethrown, so the first failure ends
        /// the loop.
        /// </summary>
        public static void MitterBeams(FamilyInstance oBeam, double copingDistance, ref List<FamilyInstance> lstBeams, Autodesk.Revit.DB.Document doc)
        {

            if (!GarveDex.Revit.SortAndCope.Core.Core.isBeam(oBeam)) return;

            

            LocationCurve l = oBeam.Location as LocationCurve;
            Line lineFrom = null;

            if (l.Curve is Line)
            {
                lineFrom = l.Curve as Line;
                XYZ pointFrom_1 = GarveDex.Geometry.CurveUtils.GetEndPoint(lineFrom, 0);
                XYZ pointFrom_2 = GarveDex.Geometry.CurveUtils.GetEndPoint(lineFrom, 1);
            }

            foreach (FamilyInstance fi in lstBeams)
            {
                try
                {
                    if (!GarveDex.Revit.SortAndCope.Core.Core.isBeam(fi)) continue;

                    LocationCurve l2 = fi.Location as LocationCurve; 
                    
                    List<XYZ> intersections;
                    if (l2.Curve is Line && (GarveDex.Geometry.IntersectionUtils.GetIntersections(l2.Curve as Line, lineFrom, out intersections) == SetComparisonResult.Overlap))
                    {
                        MitterBeams(fi, oBeam, doc);
                    }
                }
                catch (Exception) { throw; }
            }
        }

        /// <summary>
        /// Finds the closest pair of endpoints, one from each curve, by comparing the four cross
        /// distances, and flags those two ends as extended. Example: if d12 is smallest, the start
        /// of the first instance and the end of the second are flagged. Only a strict minimum
        /// selects a branch; ties fall to the last case.
        /// </summary>
        public static void MitterBeams(FamilyInstance familyInstance1, FamilyInstance familyInstance2, Autodesk.Revit.DB.Document doc)
        {


            try
            {
                Curve curveFrom = (familyInstance1.Location as LocationCurve).Curve;
                XYZ pointFrom_1 = curveFrom.GetEndPoint(0);
                XYZ pointFrom_2 = curveFrom.GetEndPoint(1);

                Curve curveTo = (familyInstance2.Location as LocationCurve).Curve;
                XYZ pointTo_1 = curveTo.GetEndPoint(0);
                XYZ pointTo_2 = curveTo.GetEndPoint(1);


                double d11 = pointFrom_1.DistanceTo(pointTo_1);
                double d22 = pointFrom_2.DistanceTo(pointTo_2);
                double d12 = pointFrom_1.DistanceTo(pointTo_2);
                double d21 = pointTo_1.DistanceTo(pointFrom_2);


                int extendedFromIndex = 0;
                int extendedToIndex = 1;

                if (d11 < d22 && d11 < d12 && d11 < d21)
                {
                    extendedFromIndex = 0;
                    extendedToIndex = 0;
                }
                else if (d22 < d11 && d22 < d12 && d22 < d21)
                {
                    extendedFromIndex = 1;
                    extendedToIndex = 1;
                }
                else if (d12 < d11 && d12 < d22 && d12 < d21)
                {
                    extendedFromIndex = 0;
                    extendedToIndex = 1;
                }
                else 
                {
                    extendedFromIndex = 1;
                    extendedToIndex = 0;
                }


                // Both ends are flagged only when both instances expose an ExtensionUtility;
                // otherwise nothing changes.
                if (familyInstance1.ExtensionUtility != null && familyInstance2.ExtensionUtility != null)
                {
                    familyInstance1.ExtensionUtility.set_Extended(extendedFromIndex, true);
                    familyInstance2.ExtensionUtility.set_Extended(extendedToIndex, true);
                }

            }
            catch
            {
                throw;
            }
        }
    }
}
