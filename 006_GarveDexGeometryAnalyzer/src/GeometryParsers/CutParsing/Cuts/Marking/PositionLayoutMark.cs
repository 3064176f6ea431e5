/*
 * Builds a single LayoutPositionMarkCut from a "position layout mark" detail family instance. The
 * cut consists of two lines across the face the detail points to, placed half the layout length on
 * each side of the detail location along the start-plane normal. CanConstruct is the filter
 * applied before any parameter is read, and any failure yields an empty list.
 */
using GarveDex.Geometry;
using GarveDex.GeometryAnalyzer.Enums;
using GarveDex.GeometryAnalyzer.Extensions;
using GarveDex.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using GarveDex.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using GarveDex.GeometryAnalyzer.GeometryParsers.Cuts;
using GarveDex.GeometryAnalyzer.Models;
using Autodesk.Revit.DB;

namespace GarveDex.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.Marking
{
    public class PositionLayoutMark : ICutParser
    {
        public List<ICut> Calculate(IParsedElement element, CutInfo cutInfo)
        {
            try
            {
                var det = cutInfo?.CuttingElement as FamilyInstance;

                if (cutInfo != null &&
                     cutInfo.Type == CutType.PositionLayoutMark &&
                     det != null &&
                     CanConstruct(det))
                {
                    var result = new List<ICut>();


                    // When the element's applied transform differs from Identity, it maps the
                    // detail's BasisZ and location point into the element's space before they are
                    // compared with the element's planes.
                    Transform locTrf = Transform.Identity;
                    if (element.PV.AppliedTransform != Transform.Identity)
                    {
                        locTrf = element.PV.AppliedTransform;
                    }

                    var c = new LayoutPositionMarkCut();
                    c.Position = element.BP.FindPositionByNormal(locTrf.OfVector(det.GetTransform().BasisZ));
                    // CanConstruct only guarantees that one of these two parameters exists; the
                    // value is read by passing both names.
                    c.LayoutLength = det.GetParameterValueAsDoubleNotNullable("CNC Layout Length",
                                                                              "##FM b"
                                                                              );

                    var detGl = locTrf.OfPoint(det.GetLocationPointByConnector());
                    // InsertionPoint and onBeamP are LayoutLength apart and centred on the detail
                    // location. For LayoutLength 100 they sit 50 ahead and 50 behind along the
                    // start-plane normal, and DistanceFromStart1 is measured to the forward point.
                    c.InsertionPoint = detGl + element.BP.StartPlaneForDistance.Normal * (c.LayoutLength / 2);
                    c.DistanceFromStart1 = CutParsingHelperUtils.DistanceFromStart(c.InsertionPoint, element.BP.StartPlaneForDistance);

                    Plane? planeLeft = null;
                    Plane? planeRight = null;

                    var positionPlane = element.BP.GetBoundingPlaneByPosition(c.Position);
                    element.BP.FindLeftRightSidePlanesForCutPosition(positionPlane, out planeLeft, out planeRight);

                    var leftP = c.InsertionPoint.GetOnPlane(planeLeft);
                    var rightP = c.InsertionPoint.GetOnPlane(planeRight);

                    var onBeamP = detGl + element.BP.StartPlaneForDistance.Normal.Negate() * (c.LayoutLength / 2);

                    var leftPon = onBeamP.GetOnPlane(planeLeft);
                    var rightPon = onBeamP.GetOnPlane(planeRight);

                    // Each line joins the projections of one point onto the left and right side
                    // planes, so it spans the face across the beam at that point.
                    c.LeftLine = leftP.NewLine(rightP);
                    c.RightLine = leftPon.NewLine(rightPon);

                    result.Add(c);

                    return result;
                }
            }
            catch (Exception)
            {
                // ignored
            }

            return new List<ICut>();
        }

        public static bool CanConstruct(FamilyInstance detail)
        {
            try
            {
                // Requires a lower-cased command name match plus at least one of the two length
                // parameters. Any exception gives false.
                return detail.GetDetailCommandName().ToLower() == "position layout mark" &&
                       (detail.GetParameter_InstanceOrType("CNC Layout Length") != null ||
                        detail.GetParameter_InstanceOrType("##FM b") != null
                        );
            }
            catch (Exception)
            {
                // ignored
            }

            return false;
        }
    }
}
