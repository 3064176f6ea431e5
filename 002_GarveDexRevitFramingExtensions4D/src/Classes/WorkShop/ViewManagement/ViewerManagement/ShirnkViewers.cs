/*
 * Resizes the crop box of each view so that each side lies halfway between the assembly's boundary
 * and the nearest dimension line outside it. The constructor fixes the assembly's six bounding
 * planes. ShrinkExtendViewersToMiddleBetweenAssemblieAndFirstDimension gathers dimension
 * boundaries of visible section views and, per view, moves crop corners through Apply and
 * ApplyBoundarie. The crop box is written back only when it changed.
 * GetTopBottomLeftRightBoundaryInView is shared with the viewer mover above.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using GarveDex.WorkshopDrawings.Model;
using GarveDex.ElementUtils;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Global.Measure.CutParser.Model;
using GarveDex.Geometry.Comparers;
using GarveDex.Geometry;

namespace GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.ViewManagement.ViewerManagement
{
    public class ShirnkViewers
    {
        /// <summary>
        /// Model-space bounding planes of one assembly, computed once and reused for every view.
        /// </summary>
        readonly SixBoundingPlanes _assemblieBoundaries;

        public ShirnkViewers(AssemblyInstance assemblie)
        {
            _assemblieBoundaries = SixBoundingPlanes.GetBoundingPlanesOfAssemblie(assemblie);
        }

        /// <summary>
        /// The view list and config must be non-null, because both are used before the per-view
        /// try. Each view is processed independently, and an exception skips only that view.
        /// </summary>
        public void ShrinkExtendViewersToMiddleBetweenAssemblieAndFirstDimension(Document doc, List<View> allViews, AssemblyViewConfig assemblyConfig)
        {
            // Regenerates first so that dimension and crop geometry read below are current.
            DocumentRefreshUtils.RegenerateDocument(doc);
            // Only visible section views contribute dimension planes, but every view in allViews
            // gets its crop box adjusted.
            var viewWithfirstDimensions = new List<View>();
            foreach (var view in allViews)
            {
                var viewConfigParams = assemblyConfig.GetViewParameters(view);
                if (viewConfigParams is not null && viewConfigParams.ViewsAreVisible)
                {
                    if (view is ViewSection)
                    {
                        viewWithfirstDimensions.Add(view);
                    }
                }
            }

            var dimensionBoundaries = ViewDimensionBoundaryUtils.GetDimensionBoundaries(doc, viewWithfirstDimensions);

            foreach (var v in allViews)
            {
                try
                {
                    // The work is done on a clone, so the view's crop box stays untouched until
                    // the final assignment.
                    var cbbbOrig = v.CropBox.Clone();
                    if (cbbbOrig is not null)
                    {
                        // Read before the crop box changes and written back after it, so this
                        // parameter keeps its original value.
                        var annotationCropRegionOrigSize = ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(v, (BuiltInParameter)(-1005104));

                        var maxInModel = cbbbOrig.Max;
                        var minInModel = cbbbOrig.Min;

                        // The crop box Transform maps box coordinates to model coordinates, so
                        // both corners are moved into model space where the planes live.
                        var maxInQueueModel = cbbbOrig.Transform.OfPoint(maxInModel);
                        var minInQueueModel = cbbbOrig.Transform.OfPoint(minInModel);

                        var planesFromViewSectionElements = _assemblieBoundaries;

                        // Boundaries are picked from the assembly planes by this view's own right
                        // and up directions.
                        var bboundaryInView = GetTopBottomLeftRightBoundaryInView(planesFromViewSectionElements, v);
                        // A view's own dimensions are excluded, so each crop box is bounded by
                        // dimension lines from the other views.
                        var allBoundinManiplanes = dimensionBoundaries.Where(x => x.View.Id != v.Id).SelectMany(x => x.GetAllPlanes()).ToList();

                        // A side with no plane facing it skips the whole view.
                        if (bboundaryInView.BottomPlane is not null && bboundaryInView.TopPlane is not null && bboundaryInView.LeftPlane is not null && bboundaryInView.RightPlane is not null)
                        {
                            // Mid points between opposite sides let ApplyBoundarie decide which
                            // corner lies on which side.
                            var midBetweentTopBottom = bboundaryInView.BottomPlane.Origin.GetMiddlePoint(bboundaryInView.TopPlane.Origin);
                            var midBetweentLeftRight = bboundaryInView.LeftPlane.Origin.GetMiddlePoint(bboundaryInView.RightPlane.Origin);

                            // Each side moves at most one corner coordinate. A side with no
                            // dimension beyond it leaves that coordinate unchanged.
                            Apply(allBoundinManiplanes, bboundaryInView.TopPlane, ref minInQueueModel, ref maxInQueueModel, midBetweentTopBottom);
                            Apply(allBoundinManiplanes, bboundaryInView.BottomPlane, ref minInQueueModel, ref maxInQueueModel, midBetweentTopBottom);
                            Apply(allBoundinManiplanes, bboundaryInView.LeftPlane, ref minInQueueModel, ref maxInQueueModel, midBetweentLeftRight);
                            Apply(allBoundinManiplanes, bboundaryInView.RightPlane, ref minInQueueModel, ref maxInQueueModel, midBetweentLeftRight);

                            // The inverse transform turns the adjusted model corners back into
                            // crop box coordinates.
                            cbbbOrig.Max = cbbbOrig.Transform.Inverse.OfPoint(maxInQueueModel);
                            cbbbOrig.Min = cbbbOrig.Transform.Inverse.OfPoint(minInQueueModel);

                            // Unchanged corners skip the write, so views that are already fitted
                            // are not modified.
                            if (!v.CropBox.Max.IsTwoPointsEqual(cbbbOrig.Max) || !v.CropBox.Min.IsTwoPointsEqual(cbbbOrig.Min))
                            {
                                v.CropBox = cbbbOrig;
                                ParameterUtilsAc.SetParameterValue(v, (BuiltInParameter)(-1005104), annotationCropRegionOrigSize);
                            }
                        }
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// Chooses the assembly plane whose normal equals the view's right, left, up or down
        /// direction, using exact direction matching. A side without a match stays null. The
        /// returned boundary records the view.
        /// </summary>
        public static ViewDimensionBoundary GetTopBottomLeftRightBoundaryInView(SixBoundingPlanes elementPlanesInModel, View view)
        {
            var dimensionPlanesInView = new ViewDimensionBoundary();
            var allPlanes = elementPlanesInModel.GetAllPlanes();

            dimensionPlanesInView.LeftPlane = allPlanes.FirstOrDefault(x => x.Normal.IsVectorsEqual(view.RightDirection.Negate()));
            dimensionPlanesInView.RightPlane = allPlanes.FirstOrDefault(x => x.Normal.IsVectorsEqual(view.RightDirection));
            dimensionPlanesInView.TopPlane = allPlanes.FirstOrDefault(x => x.Normal.IsVectorsEqual(view.UpDirection));
            dimensionPlanesInView.BottomPlane = allPlanes.FirstOrDefault(x => x.Normal.IsVectorsEqual(view.UpDirection.Negate()));
            dimensionPlanesInView.View = view;
            return dimensionPlanesInView;
        }

        /// <summary>
        /// Finds the nearest qualifying dimension plane outside the boundary, in the same way as
        /// the viewer mover's mid-plane lookup. It then hands the halfway plane to ApplyBoundarie.
        /// Nothing changes when no plane qualifies.
        /// </summary>
        void Apply(IEnumerable<Plane> allBoundingDimensionPlanes, Plane assemblyBounadryPlane, ref XYZ minInModel, ref XYZ maxInModel, XYZ midP)
        {
            var vectorFromBoundaryPlaneToOutside = assemblyBounadryPlane.Normal;
            var comparer = new XYZ_ByDirectionComparer(vectorFromBoundaryPlaneToOutside, false);

            var firstPlaneInDirection =
                allBoundingDimensionPlanes.Where(x => x.Normal.IsVectorsEqualAnySide(vectorFromBoundaryPlaneToOutside))
               .Where(x => assemblyBounadryPlane.Origin.GetDistanceInVerctorWithSign(x.Origin, vectorFromBoundaryPlaneToOutside) > 0)
               .ToList()
               .OrderBy(x => x.Origin, comparer)
               .FirstOrDefault();

            if (firstPlaneInDirection is not null)
            {
                var bpp = Plane.CreateByNormalAndOrigin(firstPlaneInDirection.Normal, firstPlaneInDirection.Origin.GetMiddlePoint(assemblyBounadryPlane.Origin));
                // Note the argument order: max comes before min here, matching ApplyBoundarie's
                // signature.
                ApplyBoundarie(bpp, ref maxInModel, ref minInModel, vectorFromBoundaryPlaneToOutside, midP);
            }
        }

        /// <summary>
        /// Projects both corners onto the plane but keeps only one of them. If the vector from the
        /// mid point to the max corner points along the outward normal, max is replaced; otherwise
        /// min is. For example, on the top side with max above the mid point, max moves onto the
        /// plane, which shrinks or extends the top edge.
        /// </summary>
        void ApplyBoundarie(Plane enforcingPlane, ref XYZ maxInModel, ref XYZ minInModel, XYZ vectorFromBoundaryPlaneToOutside, XYZ midP)
        {
            // Projection moves a corner only along the plane normal, so the corner's other
            // coordinates keep their values.
            var max = enforcingPlane.PointProjectionOnPlane(maxInModel);
            var min = enforcingPlane.PointProjectionOnPlane(minInModel);

            if (midP.GetVector(maxInModel).IsVectorPointingToSide(vectorFromBoundaryPlaneToOutside))
            {
                maxInModel = max;
            }
            else
            {
                minInModel = min;
            }
        }
    }
}
