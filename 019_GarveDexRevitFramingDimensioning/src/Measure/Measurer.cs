/*
 * Measurer builds Measurement objects in the plane of a Revit view, using the view's right and up
 * directions as axes and their cross product as depth. The Measure overloads group measurable
 * elements by element instance, run a measurement strategy on each group and pass non-empty
 * results to a join strategy. The MeasurementInfo overload can also sort the groups, add
 * near-element measurements and set an outline. MeasureFacesJoined combines overall horizontal and
 * vertical size dimensions from MeasureFacesSize with face measurements grouped by normal, while
 * MeasureFaces measures each face on its own. The view, its directions and the point comparer are
 * set once in the constructor and shared by every call.
 */
using GarveDex.Geometry;
using GarveDex.Geometry.Comparers;
using GarveDex.Geometry.Extensions;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Factories.Helpers;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Factories.NearestElement;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Measure.Combination;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Measure.MeasureStrategies;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Base;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.DTOs;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Measure;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using GarveDex.Utilities;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;
using GarveDex.ElementUtils;
using GarveDex.ElementUtils.GeometryUtils;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Manager;

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Measure
{
    public class Measurer : IMeasurer
    {
        private View _view;
        /// <summary>
        /// Used to group faces by their transformed normal, so normals that the comparer treats as
        /// equal fall into one group.
        /// </summary>
        private IEqualityComparer<XYZ> _pointEqualityComparer;
        private Options _facesGetOptions;

        public XYZ RightDirection { get; private set; }
        public XYZ UpDirection { get; private set; }
        /// <summary>
        /// Derived on each read as right × up; for right (1,0,0) and up (0,1,0) it gives (0,0,1),
        /// pointing out of the view plane.
        /// </summary>
        public XYZ ViewDirection { get => RightDirection.CrossProduct(UpDirection); }
        public XYZ Origin { get; private set; }

        public Measurer(View view)
        {
            // The null-conditional makes a null view fail this check too, so a null view gets the
            // same ArgumentNullException as missing directions.
            if (view?.RightDirection is null
                || view?.UpDirection is null)
            {
                throw new ArgumentNullException("", "Right direction and up direction can't be null");
            }

            Origin = view.Origin;
            RightDirection = view.RightDirection;
            UpDirection = view.UpDirection;

            _view = view;

            Initialize();
        }

        private void Initialize()
        {
            _pointEqualityComparer = new PointEqualityComparer();
            _facesGetOptions = new Options() { ComputeReferences = true };
            Origin = XYZ.Zero;
        }

        /// <summary>
        /// Elements the supplied comparer treats as equal share one group, each group is measured
        /// by the strategy, and only groups that yield at least one measurement reach the join
        /// strategy.
        /// </summary>
        public IEnumerable<Measurement> Measure(
            IEnumerable<Model.Measure.ElementWithFaceMeasure> measureElements,
            ElementMeasureBase wholeSystem,
            IMeasurementStrategy measruementStrategy,
            IMeasurementJoinStrategy measurementJoinStrategy,
            IEqualityComparer<Element> elementEqualityComparer)
        {
            var allMeasurements = new List<Measurement>();

            foreach (var measureGroup in measureElements.GroupBy(m => m.Element.Instance, elementEqualityComparer))
            {
                var measurements = measruementStrategy.Measure(measureGroup);

                if (measurements.Count > 0)
                {
                    allMeasurements.AddRange(measurementJoinStrategy.JoinMeasurements(measurements, wholeSystem));
                }
            }

            return allMeasurements;
        }

         public IEnumerable<Measurement> Measure(MeasurementInfo measureInfo)
        {
            var allMeasurements = new List<Measurement>();

            // Grouping uses the comparer from measureInfo, so its notion of "same element" decides
            // which measurables are dimensioned together.
            var measureElements = measureInfo.Measurables.GroupBy(m => m.Element.Instance, measureInfo.ElementEqualityComparer);

            // if ElementEqualityComparer is IComparer - we should sort groups before iteration
            var sortComparer = measureInfo.ElementEqualityComparer as IComparer<Element>;
            if (sortComparer != null)
            {
                measureElements = measureElements.OrderBy(x => x.Key, sortComparer);
            }

            foreach (var measureGroup in measureElements)
            {
                // we should sort elements before measuring
                // it may be important if we will assign dimensions to event in measured element order
                var ordered = sortComparer != null
                    ? measureGroup.OrderBy(x => x.Element.Instance, sortComparer)
                    : measureGroup.OrderBy(x => 0);

                // With no sort comparer, OrderBy on a constant key keeps each group's input order
                // because LINQ OrderBy is a stable sort, so both branches give an ordered
                // sequence.
                var measurements = measureInfo.MeasurementStrategy.Measure(ordered);

                if (measurements.Count > 0)
                {
                    if (measureInfo.Nearest != null)
                    {
                        NearElementMeasureInfo nearMeasureInfo = measureInfo.Nearest;
                        // Near-element measurements are merged into the first measurement of the
                        // group only; the other measurements are passed on unchanged.
                        Measurement main = measurements.FirstOrDefault();

                        foreach (NearElementMeasureInfo.MeasurableAndMeasurementStrategy info in nearMeasureInfo.Near)
                        {
                            main.AddRange(
                                info.MeasurementStrategy.Measure(
                                    new List<ElementMeasureBase>() { info.Measurable }));
                            // The same manager is assigned on every pass of the loop, so main ends
                            // with nearMeasureInfo's MoveToSideManager.
                            main.MoveToSideManager = nearMeasureInfo.MoveToSideManager;
                        }

                        try
                        {
                            // The outline comes from the first ordered measurable; when it has a
                            // width curve, its length and width curves are used directly.
                            if (ordered.FirstOrDefault()?.WidthCurve != null)
                            {
                                main.Gabarit = new GabaritOfMeasuredObject(ordered.FirstOrDefault()?.LengthCurve, ordered.FirstOrDefault()?.WidthCurve);
                            }
                            else
                            {
                                ElementOrLinkedElement el = ordered.FirstOrDefault().Element;
                                Element e = el.Instance;
                                // Only lines that carry a geometry Reference are kept, and each is
                                // moved into host coordinates by multiplying the link transform
                                // with the line's own transform.
                                List<Curve> curves = LineUtils
                                    .GetLinesAntTransformsAll(e, out Transform linkToElemTransform, true, _view)
                                    .ToList().Where(l => l.Item1.Reference != null)
                                    .ToList()
                                    .Select(x => x.Item1.CreateTransformed(el.GetLinkedTransform().Multiply(x.Item2)))
                                    .ToList();

                                // The outline is the pair of extreme points of those curves along
                                // the view's right and up directions.
                                var gabarit = ElementGeometryBoundaryUtils.GetMostDistantPoints(
                                    LineUtils.GetPointsOfCurves(curves), _view.RightDirection, _view.UpDirection);
                                main.Gabarit = new GabaritOfMeasuredObject(gabarit);
                            }
                        }
                        catch { }
                    }

                    // Join runs whether or not near-element data was added, with the whole system
                    // as context.
                    allMeasurements.AddRange(measureInfo.MeasurementJoinStrategy.JoinMeasurements(measurements, measureInfo.WholeSystem));
                }
            }

            return allMeasurements;
        }

        /// <summary>
        /// Overall sizes come first, then faces are grouped by normal and measured per group; a
        /// null sizes result leaves both size slots null.
        /// </summary>
        public FacesMeasurement MeasureFacesJoined(
            IEnumerable<FaceAndTransfom> facesToMeasure,
            Element element,
            ElementMeasureRule rule)
        {
            var sizes = MeasureFacesSize(facesToMeasure, element, rule);

            // The normal is taken at UV (0,0) and rotated by the face's transform, or by identity
            // when the transform is null, so faces from linked or transformed geometry group by
            // their normal in host space.
            var groupedFacesByNomral = facesToMeasure.GroupBy(
                f => (f.T ?? Transform.Identity).OfVector(f.Face.ComputeNormal(UV.Zero)), _pointEqualityComparer);

            return new FacesMeasurement(MeasureFaces(groupedFacesByNomral), sizes?.Horizontal, sizes?.Vertical);
        }

        public FacesMeasurement MeasureFaces(IEnumerable<FaceAndTransfom> facesToMeasure)
        {
            // Faces whose normal is parallel to the view direction are dropped, since they face
            // the viewer and have no edge-on extent in the view plane.
            return new FacesMeasurement(
                facesToMeasure
                .Select(f => new { FaceInfo = f, FaceNormal = f.GetNormal() })
                .Where(f => !f.FaceNormal.IsParallel(ViewDirection))
                .Select((f) => 
                {
                    // Rebar and rebar-in-system faces use RebarFaceMeasure, which also receives
                    // the element and the view.
                    if (f.FaceInfo.Element is Autodesk.Revit.DB.Structure.Rebar ||
                        f.FaceInfo.Element is Autodesk.Revit.DB.Structure.RebarInSystem)
                    {
                        return new RebarFaceMeasure(
                            f.FaceInfo.Element,
                            _view,
                            f.FaceInfo.Face,
                            f.FaceInfo.T ?? Transform.Identity,
                            f.FaceNormal.CrossProduct(ViewDirection),
                            ViewDirection);
                    }
                    else
                    {
                        // The measuring direction is normal × view direction, the in-plane
                        // direction that lies along the face as seen edge-on.
                        return new FaceMeasure(
                            f.FaceInfo.Face,
                            f.FaceInfo.T ?? Transform.Identity,
                            f.FaceNormal.CrossProduct(ViewDirection),
                            ViewDirection,
                            true);
                    }
                })
                .Select(f => f.GetLengthMeasurement()),
                new Measurement(XYZ.Zero, XYZ.Zero), 
                new Measurement(XYZ.Zero, XYZ.Zero));
        }

        private IEnumerable<Measurement> MeasureFaces(IEnumerable<IGrouping<XYZ, FaceAndTransfom>> groupedFacesByNormal)
        {
            // The inverse maps world vectors into view coordinates, where Z is the component along
            // the view direction.
            Transform viewTransform = GetViewTransform();
            Transform inverseTransform = viewTransform.Inverse;

            foreach (var grupM in groupedFacesByNormal.Where(f => !ViewDirection.IsParallel(f.Key)))
            {
                var groupNormalInView = grupM.Key;
                // A normal is kept only when its view-space Z is zero, i.e. it lies in the view
                // plane; with right (1,0,0) and up (0,0,1), depth is (0,-1,0), so a normal (1,0,0)
                // gives Z 0 and is kept, while (0.7,0.7,0) gives Z -0.7 and is skipped.
                var isVerticalLine = DoubleUtilities.IsDoublesEqual(inverseTransform.OfVector(groupNormalInView).Z, 0);
                
                if (isVerticalLine)
                {
                    // All faces sharing this normal are measured as one system along normal × view
                    // direction and joined by direction, and the results are streamed lazily
                    // through yield.
                    var measure = new FaceSystemMeasure(grupM, groupNormalInView.CrossProduct(ViewDirection), ViewDirection, _view, true);

                    var measurements = measure.GetJoinedLengthMeasurement(
                        new MeasureJoinRuleByDirection());

                    foreach (var m in measurements)
                    {
                        yield return m;
                    }
                }
            }
        }

        private MeasurementPair MeasureFacesSize(
            IEnumerable<FaceAndTransfom> faces,
            Element element,
            ElementMeasureRule rule)
        {
            // Default measure over all faces on the view's own axes, used for every element that
            // does not take the sloped branch.
            FaceMeasureBase allFaces
                = new FaceSystemMeasure(faces, RightDirection, UpDirection, _view, true);

            // Only structural framing whose location curve is not vertical is treated as possibly
            // sloped.
            if (CategoryUtils.IsElementOfCategory(element, BuiltInCategory.OST_StructuralFraming)
                && !VectorUtils.IsVertical(LocationUtils.GetVectorOfElementLocationCurve(element)))
            {
                XYZ elementLocationVector = LocationUtils.GetVectorOfElementLocationCurve(element);

                XYZ viewRightDirection = RightDirection;
                XYZ viewUpDirection = UpDirection;
                XYZ viewDepthDirection = RightDirection.CrossProduct(UpDirection);

                // Gives the in-view direction perpendicular to the member; for location (1,0,1)
                // and view depth (0,-1,0), the cross product is (1,0,-1), negated to (-1,0,1).
                XYZ depthFromStructuralFramingInViewSpace = elementLocationVector.CrossProduct(viewDepthDirection).Negate();

                // If any of the three vectors is zero, the sloped measure cannot be built, so the
                // code falls through to the plain view-axis sizing below.
                if (!VectorUtils.IsVectorsEqualAnySideByPointCompare(elementLocationVector, XYZ.Zero, VectorUtils.DefaultTolerance)
                    && !VectorUtils.IsVectorsEqualAnySideByPointCompare(viewDepthDirection, XYZ.Zero, VectorUtils.DefaultTolerance)
                    && !VectorUtils.IsVectorsEqualAnySideByPointCompare(depthFromStructuralFramingInViewSpace, XYZ.Zero, VectorUtils.DefaultTolerance))
                {
                    allFaces = new FaceSystemMeasureWithInvisibleLinesForSloped(
                        element, faces, elementLocationVector, depthFromStructuralFramingInViewSpace, _view);

                    
                    // Horizontal is the total length along the member axis, with depth as its
                    // perpendicular; vertical swaps the two, so it measures across the member.
                    var measures = new MeasurementPair(
                        MeasureFacesSize(allFaces, allFaces.Left, allFaces.Right, viewRightDirection, viewUpDirection, true, elementLocationVector, depthFromStructuralFramingInViewSpace),
                        MeasureFacesSize(allFaces, allFaces.Bottom, allFaces.Top, viewUpDirection, -1 * viewRightDirection, false, depthFromStructuralFramingInViewSpace, elementLocationVector));


                    // Reference points are ordered by the up-direction comparer; Top places the
                    // horizontal dimension at the last point, any other side at the first.
                    var horizontalPoints = allFaces.AllReferences.Keys.OrderBy(
                            x => x, new XYZ_ByDirectionComparer(UpDirection, false));

                    if (rule.HorizontalTotalDimensionSide == VerticalDirection.Top)
                    {
                        measures.Horizontal.MoveTo(horizontalPoints.LastOrDefault());
                    }
                    else
                    {
                        measures.Horizontal.MoveTo(horizontalPoints.FirstOrDefault());
                    }

                    // Same choice for the vertical dimension along the right direction: Left takes
                    // the first point, any other side the last.
                    var verticalPoints = allFaces.AllReferences.Keys.OrderBy(
                            x => x, new XYZ_ByDirectionComparer(
                                RightDirection, false));

                    if (rule.VerticalTotalDimensionSide == HorizontalDirection.Left)
                    {
                        measures.Vertical.MoveTo(verticalPoints.FirstOrDefault());
                    }
                    else
                    {
                        measures.Vertical.MoveTo(verticalPoints.LastOrDefault());
                    }
                    
                    return measures;
                }
            }
            
            // Horizontal runs between the Left and Right points ordered along right, and vertical
            // between Bottom and Top ordered along up.
            var sizes = new MeasurementPair(
                MeasureFacesSize(allFaces, allFaces.Left, allFaces.Right, RightDirection, UpDirection),
                MeasureFacesSize(allFaces, allFaces.Bottom, allFaces.Top, UpDirection, -1 * RightDirection));

            // The horizontal move runs first, so the vertical move reads Horizontal.FirstMeasure
            // after it.
            sizes.Horizontal.MoveTo(sizes.Vertical.LastMeasure);
            sizes.Vertical.MoveTo(sizes.Horizontal.FirstMeasure);

            return sizes;
        }

        private Measurement MeasureFacesSize(
            FaceMeasureBase faceMeasure,
            XYZ left,
            XYZ right,
            XYZ orderDirection,
            XYZ direction,
            bool isTotalLength = false,
            XYZ measurementDirectionForSlopedStrFraming = null,
            XYZ perpendicularToMeasureForSlopedStrFraming = null)
        {
            // The order direction sorts the measured points and the second vector is the
            // dimension's own direction.
            var measurement = new Measurement(orderDirection, direction);

            // For sloped framing, an edge reference keyed by the perpendicular vector is preferred
            // over the plain point reference at each end.
            if (faceMeasure is FaceSystemMeasureWithInvisibleLinesForSloped)
            {
                var as_ = faceMeasure as FaceSystemMeasureWithInvisibleLinesForSloped;

                Reference leftReference;
                if (isTotalLength)
                {
                    // The total-length dimension first tries the sloped measure's own start
                    // reference, falling back to the edge reference and then to the point
                    // reference only when that is null.
                    leftReference = as_.GetStartReferenceOfTotalLengthDimension();

                    if (leftReference == null)
                    {
                        if (faceMeasure.PointEdges[left].ContainsKey(perpendicularToMeasureForSlopedStrFraming))
                        {
                            leftReference = faceMeasure.PointEdges[left][perpendicularToMeasureForSlopedStrFraming].Reference;
                        }
                        else
                        {
                            leftReference = faceMeasure.GetPointReference(left);
                        }
                    }

                    measurement.Add(left, leftReference);
                }
                else
                {
                    leftReference = faceMeasure.GetPointReference(left);

                    if(faceMeasure.PointEdges[left].ContainsKey(perpendicularToMeasureForSlopedStrFraming))
                    {
                        leftReference = faceMeasure.PointEdges[left][perpendicularToMeasureForSlopedStrFraming].Reference;
                    }

                    measurement.Add(left, leftReference);
                }

                // The right end uses the same edge-before-point preference whether or not this is
                // a total length.
                Reference rightReference = faceMeasure.GetPointReference(right);

                if (faceMeasure.PointEdges[right].ContainsKey(perpendicularToMeasureForSlopedStrFraming))
                {
                    rightReference = faceMeasure.PointEdges[right][perpendicularToMeasureForSlopedStrFraming].Reference;
                }

                measurement.Add(right, rightReference);

                // Tagging the measurement as sloped and storing both sloped directions lets later
                // steps handle it apart from view-aligned measurements.
                measurement.MeasurementCategoryType = Enums.MeasurementCategory.Sloped;
                measurement.RealMeasurementDirectionInSlopedStrFraming = measurementDirectionForSlopedStrFraming;
                measurement.PerpendicularToRealMeasurementDirectionInSlopedStrFraming = perpendicularToMeasureForSlopedStrFraming;

                return measurement;
            }
            else
            {

                // Edge references keyed by direction are used only when both ends have one;
                // otherwise both ends fall back to point references, so the two ends never mix
                // reference kinds.
                Func<XYZ, Reference> reverenceSelector;

                // if faces are planar
                if (faceMeasure.PointEdges[left].ContainsKey(direction)
                    && faceMeasure.PointEdges[right].ContainsKey(direction))
                {
                    reverenceSelector = (p) => faceMeasure.PointEdges[p][direction].Reference;
                }
                else
                {
                    reverenceSelector = (p) => faceMeasure.GetPointReference(p);
                }

                measurement.Add(left, reverenceSelector(left));
                measurement.Add(right, reverenceSelector(right));

                return measurement;
            }
        }

        /// <summary>
        /// Basis X and Y are the view's right and up, Z is their cross product, so its inverse maps
        /// world vectors into view coordinates.
        /// </summary>
        private Transform GetViewTransform()
        {
            Transform t = Transform.Identity;
            t.BasisX = RightDirection;
            t.BasisY = UpDirection;
            t.BasisZ = t.BasisX.CrossProduct(t.BasisY);

            return t;
        }
    }
}
