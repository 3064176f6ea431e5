/*
 * Moves the viewer elements of aligned views A to D so that each sits halfway between an assembly
 * boundary and the first dimension line beyond it in a host section view. Move picks a visible
 * SectionA view as host, or a visible SectionB view, and reads its dimension planes and the
 * assembly's four in-view boundary planes. For each aligned view, GetAssemblyBoundingPlaneInView
 * chooses the matching boundary and GetMidPlaneBetweenDiemnsionAndAssemblieBound builds the mid
 * plane. The viewer is then moved by the offset from the view origin to its projection on that
 * plane.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using GarveDex.ElementUtils;
using GarveDex.Geometry.Comparers;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Global.Measure.CutParser.Model;
using GarveDex.WorkshopDrawings.Model;
using GarveDex.Geometry;

namespace GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.ViewManagement.ViewerManagement
{
    /// <summary>
    /// Constructed once per assembly. The boundaries and config are fixed for every later Move
    /// call.
    /// </summary>
    public class MoveViewersToMidleBwteenElementAndFirstDimension
    {
        /// <summary>
        /// Six planes in model coordinates bounding the assembly; they are reduced to four per host
        /// view.
        /// </summary>
        readonly SixBoundingPlanes _assemblieBoundaries;
        readonly Document _doc;
        readonly AssemblyViewConfig _assemblyConfig;

        public MoveViewersToMidleBwteenElementAndFirstDimension(Document doc, SixBoundingPlanes assemblieBoundaries, AssemblyViewConfig assemblyConfig)
        {
            _assemblieBoundaries = assemblieBoundaries;
            _assemblyConfig = assemblyConfig;
            _doc = doc;
        }

        /// <summary>
        /// Views without config parameters, and views that are not ViewSection, are dropped before
        /// the host is chosen.
        /// </summary>
        public void Move(List<View> allViews)
        {
            // Any exception ends the rest of the pass with no report, including a null boundary
            // plane reaching the mid-plane lookup.
            try
            {
                //aquire host view
                var viewsTypesWittViewers = allViews
                    .Where(v => v is ViewSection)
                    .Select(v => new
                    {
                        v,
                        viewConfg = _assemblyConfig.GetViewParameters(v)
                    }).Where(a => a.viewConfg is not null)
                    .Select(a => new { View = a.v, ViewConfig = a.viewConfg, ViewType = a.viewConfg.AssemblieViewType }).ToList();

                // SectionA wins over SectionB; only views marked ViewsAreVisible qualify as host.
                var hostSectionView = viewsTypesWittViewers.FirstOrDefault(x => x.ViewType == RevitAssemblyViewType.SectionA && x.ViewConfig.ViewsAreVisible);

                // With no visible host of either kind, nothing is moved.
                if (hostSectionView == null) hostSectionView = viewsTypesWittViewers.FirstOrDefault(x => x.ViewType == RevitAssemblyViewType.SectionB && x.ViewConfig.ViewsAreVisible);

                if (hostSectionView is not null)
                {
                    //get all dimensions in host view
                    var viewDimensions = ViewDimensionBoundaryUtils.GetViewDimensionsBoundary(_doc, hostSectionView.View);
                    // Dimensions are read only from the host view, so every aligned viewer is
                    // placed against that view's dimension lines.
                    if (viewDimensions != null)
                    {
                        //get all boundary planes in host view model
                        var assemblieBoundariesInView = ShirnkViewers.GetTopBottomLeftRightBoundaryInView(_assemblieBoundaries, hostSectionView.View);

                        // Non-aligned views in the list are skipped.
                        foreach (var viewer in viewsTypesWittViewers)
                        {
                            if (viewer.ViewType == RevitAssemblyViewType.AlignedA
                                || viewer.ViewType == RevitAssemblyViewType.AlignedB
                                || viewer.ViewType == RevitAssemblyViewType.AlignedD
                                || viewer.ViewType == RevitAssemblyViewType.AlignedC)
                            {
                                // Aligned views without a viewer element are skipped.
                                var viewPort = ViewUtils.GetViewer(viewer.View);

                                if (viewPort is not null)
                                {
                                    var assemblyBoundingPlaneInView = GetAssemblyBoundingPlaneInView(assemblieBoundariesInView, viewer.ViewType, hostSectionView.ViewType);
                                    // A null mid plane, when no dimension lies beyond the
                                    // boundary, leaves that viewer where it is.
                                    var midPlaneBewtweenDiemnsionAndAssemblieBound = GetMidPlaneBetweenDiemnsionAndAssemblieBound(assemblyBoundingPlaneInView, viewDimensions.AllPlanes);

                                    if (midPlaneBewtweenDiemnsionAndAssemblieBound is not null)
                                    {
                                        // The vector from the view origin to its projection lies
                                        // along the plane normal, so the viewer moves only across
                                        // the plane and keeps its position along it.
                                        var vector = ProjectionUtils.PointProjectionOnPlane(midPlaneBewtweenDiemnsionAndAssemblieBound, viewer.View.Origin) - viewer.View.Origin;
                                        ElementTransformUtils.MoveElement(_doc, viewPort.Id, vector);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Maps an aligned view to the boundary it faces in the host. A is top and B is bottom for
        /// either host, while C and D swap sides with the host. For example, AlignedC with host
        /// SectionB gives RightPlane.
        /// </summary>
        static Plane GetAssemblyBoundingPlaneInView(ViewDimensionBoundary assemblieBoundariesInView
            , RevitAssemblyViewType viewTypeOfAlignedViewer
            , RevitAssemblyViewType viewTypeOfHostView)
        {
            // Stays null for any other view type, and also when the chosen boundary itself is
            // null.
            Plane planeToreturn = null;
            if (viewTypeOfAlignedViewer == RevitAssemblyViewType.AlignedA)
            {
                planeToreturn = assemblieBoundariesInView.TopPlane;
            }
            if (viewTypeOfAlignedViewer == RevitAssemblyViewType.AlignedB)
            {
                planeToreturn = assemblieBoundariesInView.BottomPlane;
            }
            if (viewTypeOfAlignedViewer == RevitAssemblyViewType.AlignedC)
            {
                if (viewTypeOfHostView == RevitAssemblyViewType.SectionA)
                {
                    planeToreturn = assemblieBoundariesInView.LeftPlane;
                }
                else
                {
                    planeToreturn = assemblieBoundariesInView.RightPlane;
                }
            }
            if (viewTypeOfAlignedViewer == RevitAssemblyViewType.AlignedD)
            {
                if (viewTypeOfHostView == RevitAssemblyViewType.SectionA)
                {
                    planeToreturn = assemblieBoundariesInView.RightPlane;
                }
                else
                {
                    planeToreturn = assemblieBoundariesInView.LeftPlane;
                }
            }

            return planeToreturn;
        }

        /// <summary>
        /// Keeps the dimension planes that are parallel to the boundary, with either normal
        /// direction, and whose origin has a positive signed distance from the boundary origin
        /// along its normal. These are ordered with a direction comparer on that normal and the
        /// first is taken. The result passes through the midpoint of the two origins.
        /// </summary>
        Plane? GetMidPlaneBetweenDiemnsionAndAssemblieBound(Plane assemblyBoundingPlaneInView, List<Plane> allDimensionPlanesInView)
        {
            // The boundary normal is treated as pointing out of the assembly. A null boundary
            // plane throws here.
            var vectorFromBoundaryPlaneToOutside = assemblyBoundingPlaneInView.Normal;
            var comparer = new XYZ_ByDirectionComparer(vectorFromBoundaryPlaneToOutside, false);

            var firstPlaneInDirection =
          allDimensionPlanesInView.Where(x => x.Normal.IsVectorsEqualAnySide(vectorFromBoundaryPlaneToOutside))
         .Where(x => assemblyBoundingPlaneInView.Origin.GetDistanceInVerctorWithSign(x.Origin, vectorFromBoundaryPlaneToOutside) > 0)
         .ToList()
         .OrderBy(x => x.Origin, comparer)
         .FirstOrDefault();

            if (firstPlaneInDirection is not null)
            {
                // Uses the dimension plane's normal, so the result is parallel to both planes.
                return Plane.CreateByNormalAndOrigin(firstPlaneInDirection.Normal, firstPlaneInDirection.Origin.GetMiddlePoint(assemblyBoundingPlaneInView.Origin));
            }
            else
            {
                return null;
            }
        }
    }
}
