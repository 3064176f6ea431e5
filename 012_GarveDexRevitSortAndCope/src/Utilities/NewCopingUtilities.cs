/*
 * Finds structural framing near beam ends by building small vertical cylinders at the end points
 * and using them as ElementIntersectsSolidFilter solids. It also joins a beam to others either
 * with an end extension plus coping or with void and solid cuts. GetProximityCylinder builds the
 * solid. The GetBeamsIntersectingBemsEnd(s) overloads wrap it in filters and either filter a given
 * list or collect from the document. MakeCoping4SelectedAutomatic starts no transaction, so the
 * caller must hold one while it modifies the beams.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using GarveDex.Geometry;
using GarveDex.Revit.SortAndCope.Core;
using GarveDex.ElementUtils;

namespace GarveDex.Revit.SortAndCope.Utilities
{
    public class NewCopingUtilities
    {
        /// <summary>
        /// Tests only the beams in allBeams, keeping each one that meets the cylinder at either
        /// end. h is used as the cylinder radius, clamped to at least 0.1, and b * 2 as its height.
        /// Example: b = 0.5 and h = 0.05 give radius 0.1 and height 1.0, centered on each end
        /// point. A null beam returns an empty list. The beam itself is not excluded here.
        /// </summary>
        public static List<FamilyInstance> GetBeamsIntersectingBemsEnds(Document doc, Element beam, List<FamilyInstance> allBeams, double b, double h)
        {
            List<FamilyInstance> beams = new List<FamilyInstance>();

            try
            {
                if (beam != null)
                {
                    if (h < 0.1)
                        h = 0.1;


                    Curve curve = LocationUtils.GetLocationCurveCurve(beam);

                    Solid startCylinder = GetProximityCylinder(doc, curve.GetEndPoint(0), h, b * 2);
                    Solid endCycinder = GetProximityCylinder(doc, curve.GetEndPoint(1), h, b * 2);

                    ElementIntersectsSolidFilter startFilter = new ElementIntersectsSolidFilter(startCylinder);
                    ElementIntersectsSolidFilter endFilter = new ElementIntersectsSolidFilter(endCycinder);
                    // An element passes if it intersects either end cylinder.
                    LogicalOrFilter logicalOrFilter = new LogicalOrFilter(startFilter, endFilter);

                    beams = allBeams.FindAll(x => logicalOrFilter.PassesFilter(x));
                }
            }
            catch
            {
                throw;

            }

            return beams;
        }

		/// <summary>
		/// Same test with a fixed radius of 0.1, but candidates come from every non-type element of
		/// the OST_StructuralFraming category in the document rather than from a list. The beam
		/// itself is not excluded. Cast throws if any match is not a FamilyInstance.
		/// </summary>
		public static List<FamilyInstance> GetBeamsIntersectingBemsEnds(Document doc, FamilyInstance beam, double b)
        {
            List<FamilyInstance> beams = new List<FamilyInstance>();

            try
            {
                if (beam != null)
                {

					Curve curve = LocationUtils.GetLocationCurveCurve(beam);

					Solid startCylinder = GetProximityCylinder(doc, curve.GetEndPoint(0), 0.1, b * 2);
					Solid endCycinder = GetProximityCylinder(doc, curve.GetEndPoint(1), 0.1, b * 2);

					ElementIntersectsSolidFilter startFilter = new ElementIntersectsSolidFilter(startCylinder);
					ElementIntersectsSolidFilter endFilter = new ElementIntersectsSolidFilter(endCycinder);
					LogicalOrFilter logicalOrFilter = new LogicalOrFilter(startFilter, endFilter);

					FilteredElementCollector collector = new FilteredElementCollector(doc);
                    beams = collector.OfCategory(BuiltInCategory.OST_StructuralFraming).WhereElementIsNotElementType().WherePasses(logicalOrFilter).Cast<FamilyInstance>().ToList(); 
                }
            }
            catch
            {
                throw;
                
            }

            return beams;
        }

        /// <summary>
        /// Checks a single end of the beam, where endPoint is 0 for the start and 1 for the end.
        /// The height is twice the beam's GetBeamB value and the radius is 0.1. The beam's own id
        /// is excluded from the results.
        /// </summary>
        public static List<FamilyInstance> GetBeamsIntersectingBemsEnd(Element beam, int endPoint)
        {
            List<FamilyInstance> beams = new List<FamilyInstance>();
            try
            {
                if (beam != null)
                {
                    double b = BeamUtils.GetBeamB(beam);
                    Document doc = beam.Document;

                    Curve curve = LocationUtils.GetLocationCurveCurve(beam);
                    ElementIntersectsSolidFilter filter = new ElementIntersectsSolidFilter(GetProximityCylinder(doc, curve.GetEndPoint(endPoint), 0.1,b * 2));
                    beams = new FilteredElementCollector(doc).OfCategory(BuiltInCategory.OST_StructuralFraming).WhereElementIsNotElementType().Excluding(new List<ElementId>(){beam.Id}).WherePasses(filter).Cast<FamilyInstance>().ToList();


                }
            }
            catch
            {
                throw;

            }

            return beams;
        }

		/// <summary>
		/// Like the overload above, but the cylinder sits at an arbitrary point instead of a curve
		/// end. The height still comes from the beam's GetBeamB value.
		/// </summary>
		public static List<FamilyInstance> GetBeamsIntersectingBemsEnd(Element beam, XYZ point)
		{
			List<FamilyInstance> beams = new List<FamilyInstance>();
			try
			{
				if (beam != null)
				{
					double b = BeamUtils.GetBeamB(beam);
					Document doc = beam.Document;

					Curve curve = LocationUtils.GetLocationCurveCurve(beam);
					ElementIntersectsSolidFilter filter = new ElementIntersectsSolidFilter(GetProximityCylinder(doc, point, 0.1, b * 2));
					beams = new FilteredElementCollector(doc).OfCategory(BuiltInCategory.OST_StructuralFraming).WhereElementIsNotElementType().Excluding(new List<ElementId>() { beam.Id }).WherePasses(filter).Cast<FamilyInstance>().ToList();


				}
			}
			catch
			{
				throw;
			}

			return beams;
		}

		/// <summary>
		/// Builds a vertical cylinder centered on point. The base is moved down by half the height
		/// before extruding up by the full height. With the defaults, radius 0.1 and height 0.2,
		/// the solid spans point.Z - 0.1 to point.Z + 0.1.
		/// </summary>
		public static Solid GetProximityCylinder(Autodesk.Revit.DB.Document doc, XYZ point, double radius = 0.1, double height = 0.2)
        {
            CurveLoop profile = new CurveLoop();

            XYZ centerPoint = point + XYZ.BasisZ.Negate() * (height / 2);

            // Two half arcs, 0 to π and π to 2π, together close the circular profile loop.
            var arc1 = CurveUtils.NewArc(centerPoint, radius, 0, Math.PI, XYZ.BasisX, XYZ.BasisY);
            var arc2 = CurveUtils.NewArc(centerPoint, radius, Math.PI, 2 * Math.PI, XYZ.BasisX, XYZ.BasisY);

            profile.Append(arc1);
            profile.Append(arc2);

            return GeometryCreationUtilities.CreateExtrusionGeometry(new List<CurveLoop>() { profile }, XYZ.BasisZ, height);
        }

		/// <summary>
		/// Unlike GetProximityCylinder, point is the center of the base, so the solid extends only
		/// upward from it.
		/// </summary>
		public static Solid GetProximityCylinderPointOnBottom(Autodesk.Revit.DB.Document doc, XYZ point, double radius = 0.1, double height = 0.2)
		{
			CurveLoop profile = new CurveLoop();

			XYZ centerPoint = point;

			var arc1 = CurveUtils.NewArc(centerPoint, radius, 0, Math.PI, XYZ.BasisX, XYZ.BasisY);
			var arc2 = CurveUtils.NewArc(centerPoint, radius, Math.PI, 2 * Math.PI, XYZ.BasisX, XYZ.BasisY);

			profile.Append(arc1);
			profile.Append(arc2);

			return GeometryCreationUtilities.CreateExtrusionGeometry(new List<CurveLoop>() { profile }, XYZ.BasisZ, height);
		}

        /// <summary>
        /// Joins oBeam to each beam in lstBeams that Core.isBeam accepts and that has a straight
        /// location. With checkIntersections false, every such beam is treated as connecting. With
        /// useCut false, oBeam is extended toward fi and coped. With useCut true, geometry cuts are
        /// added instead. inverseCut swaps which beam is cut, and cutWithVoidOnly restricts cutting
        /// to void cuts. Any exception for one beam is swallowed, so the loop continues with the
        /// next.
        /// </summary>
        public static void MakeCoping4SelectedAutomatic(Autodesk.Revit.DB.Document doc, FamilyInstance oBeam, bool cutWithVoidOnly, double copingDistance, ref List<FamilyInstance> lstBeams, bool useCut = false, bool doubleExtensions = false, bool checkIntersections = false, bool inverseCut = false)
        {
            if (!GarveDex.Revit.SortAndCope.Core.Core.isBeam(oBeam)) return;

            Line line = LocationUtils.GetLocationCurveLine(oBeam);

            foreach (FamilyInstance fi in lstBeams)
            {

                try
                {
                    if (!GarveDex.Revit.SortAndCope.Core.Core.isBeam(fi)) continue;


                    LocationCurve l2 = fi.Location as LocationCurve;
                    if (l2.Curve is Line)
                    {
                        Line line2 = l2.Curve as Line;

                        bool intersectionOk = false;

                        if (!checkIntersections)
                            intersectionOk = true;
                        else
                        {
                            List<XYZ> intersections;
                            if (GarveDex.Geometry.IntersectionUtils.GetIntersections(line2, line, out intersections) == SetComparisonResult.Overlap)
                                intersectionOk = true;
                        }
                        

                        if (intersectionOk)
                        {

                            if (!useCut)
                            {

                                double width = BeamUtils.GetBeamBTransformed(fi) / 2;
                                width = BeamUtils.GetBeamB(fi) / 2;
                                double length = 0;
                                double angle = BeamUtils.Angle(fi, oBeam);

                                // Uses the same construction as Cope2Beams: half of fi's width
                                // over sin(angle), plus half of oBeam's width divided by
                                // Core.Tangent(angle). The angle is first folded to at most π/2.
                                // Example: half widths 0.3 and 0.25 at 120° fold to 60°. The
                                // result is the full length when the joint is square.
                                if (Math.Abs(angle - (Math.PI / 2)) > 0.001)
                                {
                                    if (angle > (Math.PI / 2))
                                        angle = Math.PI - angle;

                                    double bTo = BeamUtils.GetBeamBTransformed(oBeam);
                                    bTo = BeamUtils.GetBeamB(oBeam) / 2;

                                    length = width / Math.Sin(angle) + bTo / Core.Core.Tangent(angle);
                                }
                                else
                                    length = width;


                                // Example: a computed length of 0.3 becomes 0.6 when
                                // doubleExtensions is set.
                                if (doubleExtensions)
                                    length *= 2;

                                // Extends whichever end of oBeam lies on fi's line, within 0.001,
                                // testing the start first. If neither end lies on it, continue
                                // skips both the extension and the coping for this pair.
                                if (Math.Abs(line2.Project(line.GetEndPoint(0)).Distance) < 0.001)
                                {
                                    SortCopeUtilities.SetStartExtension(oBeam, length);
                                }
                                else if (Math.Abs(line2.Project(line.GetEndPoint(1)).Distance) < 0.001)
                                {
                                    SortCopeUtilities.SetEndExtension(oBeam, length);
                                }
                                else
                                    continue;


                               
                                // Coping is added only after an end has been extended. The coping
                                // distance is written only if the parameter exists.
                                oBeam.AddCoping(fi);


                                Parameter pCop = ParameterUtilsAc.GetParameter(oBeam, BuiltInParameter.STRUCTURAL_COPING_DISTANCE);
                                if (pCop != null)
                                    pCop.Set(copingDistance);
                            }

                            else
                            {

                                // Without inverseCut, oBeam is the element being cut and fi does
                                // the cutting. Each cut is gated by the BeamUtils check, and each
                                // call's failure is swallowed on its own, so a failed void cut
                                // does not stop the solid cut.
                                if (!inverseCut)
                                {
                                    // With cutWithVoidOnly, only the instance void cut is tried.
                                    // Otherwise the void cut is tried first and the solid-solid
                                    // cut after it.
                                    if (cutWithVoidOnly)
                                    {
                                        if (BeamUtils.CantCutVoids(oBeam, fi))
                                        {
                                            try
                                            {
                                                InstanceVoidCutUtils.AddInstanceVoidCut(doc, oBeam, fi);
                                            }
                                            catch
                                            {

                                            }
                                        }
                                    }

                                    else
                                    {
                                        if (BeamUtils.CantCutVoids(oBeam, fi))
                                        {
                                            try
                                            {
                                                InstanceVoidCutUtils.AddInstanceVoidCut(doc, oBeam, fi);
                                            }
                                            catch
                                            {

                                            }
                                        }

                                        if (BeamUtils.CantCutSolids(oBeam, fi))
                                        {
                                            try
                                            {
                                                SolidSolidCutUtils.AddCutBetweenSolids(doc, oBeam, fi, GarveDex.ElementUtils.CutUtils.CutUtils.CUT_SPLIT_FACES);
                                            }
                                            catch
                                            {

                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // With inverseCut, the roles swap: fi is cut and oBeam does
                                    // the cutting, with the same void-only or void-then-solid
                                    // choice as above.
                                    if (cutWithVoidOnly)
                                    {
                                        if (BeamUtils.CantCutVoids(fi, oBeam))
                                        {
                                            try
                                            {
                                                InstanceVoidCutUtils.AddInstanceVoidCut(doc, fi, oBeam);
                                            }
                                            catch
                                            {

                                            }
                                        }
                                    }

                                    else
                                    {
                                        if (BeamUtils.CantCutVoids(fi, oBeam))
                                        {
                                            try
                                            {
                                                InstanceVoidCutUtils.AddInstanceVoidCut(doc, fi, oBeam);
                                            }
                                            catch
                                            {

                                            }
                                        }

                                        if (BeamUtils.CantCutSolids(fi, oBeam))
                                        {
                                            try
                                            {
                                                SolidSolidCutUtils.AddCutBetweenSolids(doc, fi, oBeam, GarveDex.ElementUtils.CutUtils.CutUtils.CUT_SPLIT_FACES);
                                            }
                                            catch
                                            {

                                            }
                                        }
                                    }
                                }
                            }
                        }
                        
                    }
                }
                catch (Exception) { }
            }
        }
    }
}
