/*
 * Converts a "clt-x" detail family instance placed inside a panel into a free-contour cut on the
 * panel face nearest to it. The cut outline is four-sided: t wide at the detail location and CNC
 * Width wide at a point half of CNC Length away along the hand direction.
 * IsDovetailMortiseOnSideCutElement checks the command name and required parameters. Calculate
 * then reads the sizes, maps the detail into the element's space, chooses the face plane, builds
 * the outline and lets ProfileByVectorsAnalyzer turn it into a profile on that plane. The result
 * is a single FreeContourCut with depth CNC Depth, or an empty list when any check fails or an
 * exception is thrown.
 */
using GarveDex.ElementExtentions;
using GarveDex.ElementUtils;
using GarveDex.ElementUtils.ExtensionMethods;
using GarveDex.Geometry;
using GarveDex.GeometryAnalyzer.Analyzers;
using GarveDex.GeometryAnalyzer.Enums;
using GarveDex.GeometryAnalyzer.Extensions;
using GarveDex.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using GarveDex.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using GarveDex.GeometryAnalyzer.GeometryParsers.Cuts;
using GarveDex.GeometryAnalyzer.Models;
using GarveDex.GeometryAnalyzer.ValueObjects;
using GarveDex.Utilities;
using GarveDex.Utilities.Extensions;
using Autodesk.Revit.DB;

namespace GarveDex.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.MortiseCuts.CltPanelsConnectionDovetailMortises
{
    public class DovetailMortiseOnSideByDetailCutParser : ICutParser
    {
        private DocumentContainer _docH;

        public DovetailMortiseOnSideByDetailCutParser(DocumentContainer docH)
        {
            _docH = docH;
        }

        public List<ICut> Calculate(IParsedElement element, CutInfo cutInfo)
        {
            try
            {
                var detail = cutInfo?.CuttingElement as FamilyInstance;

                if (cutInfo != null &&
                     cutInfo.Type == CutType.DovetailMortiseOnSideByDetail &&
                     detail != null &&
                     IsDovetailMortiseOnSideCutElement(detail))
                {
                    // CNC Length is halved because the far end of the outline is placed this
                    // distance from the detail location; for example, a CNC Length of 200 gives
                    // 100.
                    var t = detail.GetParameterValueAsDoubleNotNullable("t");
                    var cncWidth = detail.GetParameterValueAsDoubleNotNullable("CNC Width");
                    var cncDepth = detail.GetParameterValueAsDoubleNotNullable("CNC Depth");
                    var cncLength = detail.GetParameterValueAsDoubleNotNullable("CNC Length") / 2;

                    // A zero width, depth or half-length means no cut is produced. t is not part
                    // of this check.
                    if (!cncWidth.IsDoubleEqual(0) && !cncDepth.IsDoubleEqual(0) && !cncLength.IsDoubleEqual(0))
                    {
                        // When the applied transform is not Identity, it maps the detail's
                        // location and orientation vectors into the space used by element.BP.
                        Transform locTrf = Transform.Identity;
                        if (element.PV.AppliedTransform != Transform.Identity)
                        {
                            locTrf = element.PV.AppliedTransform;
                        }

                        var detailLoc = locTrf.OfPoint(detail.GetLocationPointPoint());

                        // The detail location must lie inside element.BP; a detail outside
                        // produces no cut.
                        if (detailLoc != null && element.BP.IsPointInside(detailLoc))
                        {
                            // The cross product of Facing and Hand gives the normal of the face
                            // the outline lies in. A zero vector, as with parallel inputs, stops
                            // processing.
                            var faceNormal = locTrf.OfVector(detail.FacingOrientation).CrossProduct(locTrf.OfVector(detail.HandOrientation));

                            if (faceNormal != null && !faceNormal.IsTwoPointsEqualByDoubleComparison(XYZ.Zero))
                            {
                                var faceNormalOp = faceNormal.Negate();
                                var planeFaceOp = element.BP.FindPlaneByNormal(faceNormalOp);
                                var planezFace = element.BP.FindPlaneByNormal(faceNormal);

                                if (planeFaceOp != null && planezFace != null)
                                {
                                    // Of the two opposite planes along that normal, planeFaceOp
                                    // ends up as the one nearer the detail location; for example,
                                    // with distances of 30 and 170, the plane at 30 is kept. That
                                    // plane supplies the cut position, the side planes and the cut
                                    // plane.
                                    if (planezFace.DistanceTo(detailLoc) < planeFaceOp.DistanceTo(detailLoc))
                                    {
                                        GenericUtils.SwapUtills.Swap<Plane>(ref planeFaceOp, ref planezFace);
                                    }

                                    var pos = element.BP.FindPositionByNormal(planeFaceOp.Normal);
                                    Plane? planeLeft = null;
                                    Plane? planeRight = null;

                                    element.BP.FindLeftRightSidePlanesForCutPosition(planeFaceOp, out planeLeft, out planeRight);

                                    if (pos != CutPosition.None && planeLeft != null && planeRight != null)
                                    {
                                        // The far point is first tried along Hand. If that point
                                        // lands outside element.BP, the opposite direction is used
                                        // instead, and the second point is not checked again.
                                        var felLocationPoint = detailLoc + locTrf.OfVector(detail.HandOrientation) * cncLength; // get valid point location
                                        if (!element.BP.IsPointInside(felLocationPoint))
                                        {
                                            felLocationPoint = detailLoc + locTrf.OfVector(detail.HandOrientation.Negate()) * cncLength;
                                        }

                                        // p1 and p2 straddle the detail location by t/2 along
                                        // Facing, and p3 and p4 straddle the far point by CNC
                                        // Width/2. The outline therefore changes from t to CNC
                                        // Width over half of CNC Length; with t equal to zero, p1
                                        // and p2 coincide.
                                        var p1 = detailLoc + locTrf.OfVector(detail.FacingOrientation) * t / 2;
                                        var p2 = detailLoc + locTrf.OfVector(detail.FacingOrientation.Negate()) * t / 2;

                                        var p3 = felLocationPoint + locTrf.OfVector(detail.FacingOrientation) * cncWidth / 2;
                                        var p4 = felLocationPoint + locTrf.OfVector(detail.FacingOrientation.Negate()) * cncWidth / 2;

                                        // The edges go p1, p2, p4, p3 and back to p1, so the loop
                                        // does not cross itself. The outline is handed to
                                        // GetProfileByVectors together with planeFaceOp and
                                        // element.PV.
                                        var freeContourProfile = ProfileByVectorsAnalyzer.GetProfileByVectors(
                                            new List<Curve>()
                                            {
                                                p1.NewLine(p2),
                                                p2.NewLine(p4),
                                                p4.NewLine(p3),
                                                p3.NewLine(p1)
                                            },
                                            planeFaceOp,
                                            element.PV,
                                            true,
                                            null,
                                            false,
                                            GeometryConfig.DefaultTolerance,
                                            true);

                                        // Only a non-null profile whose curves form a closed loop
                                        // is accepted. MakeCurvesContiguous is applied to it
                                        // before it is stored as ProfileContour.
                                        if (freeContourProfile != null && freeContourProfile.Profile.AllCurves.IsClosedLoop())
                                        {
                                            ProfileByVectorsAnalyzer.MakeCurvesContiguous(freeContourProfile);

                                            return new List<ICut>
                                            {
                                                new FreeContourCut(cutInfo)
                                                {
                                                    Type = CutType.FreeContourCut,
                                                    Position = pos,
                                                    CutPositionPlane = planeFaceOp,
                                                    LeftSidePlane = planeLeft,
                                                    RightSidePlane = planeRight,
                                                    ProfileContour = freeContourProfile,
                                                    CutDepth = cncDepth
                                                }
                                            };
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }

            return new List<ICut>();
        }

        public static bool IsDovetailMortiseOnSideCutElement(Element e)
        {
            try
            {
                if (e != null)
                {
                    // Only the command name "clt-x", compared in lower case, qualifies. The type
                    // must carry Champer Angle, Champer Length, Champer Depth, b, d and t, and the
                    // instance must carry CNC Length, CNC Width and CNC Depth. Any exception
                    // returns false.
                    if ((new List<string> { "clt-x" }).Any(c => c == e.GetDetailCommandName().ToLower()))
                    {
                        return (e.GetTypeElement().GetParameter("Champer Angle") != null &&
                                e.GetTypeElement().GetParameter("Champer Length") != null &&
                                e.GetTypeElement().GetParameter("Champer Depth") != null &&
                                e.GetTypeElement().GetParameter("b") != null &&
                                e.GetTypeElement().GetParameter("d") != null &&
                                e.GetTypeElement().GetParameter("t") != null &&
                                e.GetParameter("CNC Length") != null &&
                                e.GetParameter("CNC Width") != null &&
                                e.GetParameter("CNC Depth") != null);
                    }
                }
            }
            catch
            {
                // ignored
            }

            return false;
        }
    }
}
