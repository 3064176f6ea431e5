/*
 * Helpers for Revit dimensions. They push one dimension line to a snap-distance gap from another,
 * read snap distances, list linear dimension types, flip dimensions, convert reference arrays, and
 * pair references with points on the dimension line. ChangeDimensionOffsetFromAnotherDimension
 * asks GetRealOffset for a shift vector, moves the element with it, then regenerates. Start and
 * end points come from the curve when it is bound; otherwise they come from
 * GetReferencesAndPoints, which adds two entries per valid segment. Most methods swallow
 * exceptions and return zero, null, false, an empty list or their input.
 */
using Autodesk.Revit.DB;
using GarveDex.Geometry;
using GarveDex.Revit.UnitUtilities;
using GarveDex.Utilities;
using GarveDex.Utilities.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GarveDex.ElementUtils
{
    public static class DimensionUtils
    {
        /// <summary>
        /// Moves elements, so it needs an open transaction. When count exceeds 1 the same vector is
        /// applied twice, so the dimension travels double the returned vector. Any failure returns
        /// XYZ.Zero, even after a move has already happened.
        /// </summary>
        public static XYZ ChangeDimensionOffsetFromAnotherDimension(Dimension dimensionToShift, Dimension dimensionToShiftTo, XYZ defaultPush, int count,          
            int viewScale, XYZ viewDirection)
        {
            try
            {
                ShiftDimensionLineItem shiftDimRes = GetRealOffset(dimensionToShift, dimensionToShiftTo, defaultPush, viewDirection, viewScale);
                ElementTransformUtils.MoveElement(dimensionToShift.Document, dimensionToShift.Id, shiftDimRes._shiftVec);
                if (count > 1)
                {
                    ElementTransformUtils.MoveElement(dimensionToShift.Document, dimensionToShift.Id, shiftDimRes._shiftVec);
                }
                dimensionToShift.Document.RegenerateDocument();
                return shiftDimRes._shiftVec;
            }
            catch { }
            return XYZ.Zero;
        }

        /// <summary>
        /// The plane's normal is the dimension direction crossed with the view direction, so the
        /// plane holds the dimension line and the view direction. Projecting the other dimension's
        /// start point onto it gives the in-view gap between the two dimension lines.
        /// </summary>
        private static ShiftDimensionLineItem GetRealOffset(Dimension dimensionToShift,
            Dimension dimensionToShiftTo,
            XYZ defaultPush,
            XYZ viewDirection,
            int viewScale = DEFAULT_VIEW_SCALE)
        {
            if (dimensionToShift.Location != null)
            {
                double offsetNearestDimension = GetDimensionSnapDistance(dimensionToShiftTo);
                XYZ pointToMeasure = dimensionToShiftTo.GetDimensionStartPoint();
                List<double> distancesToDimTriedToShift = new List<double>();
                XYZ referenceDirection = XYZ.BasisZ;
                XYZ dimTiredToShiftDir = GetDimensionDirectionVec(dimensionToShift);
                referenceDirection = viewDirection;
                Plane planeToShift = PlaneUtils.NewPlane(dimTiredToShiftDir.CrossProduct(referenceDirection), dimensionToShift.Curve.Evaluate(0, false));
                XYZ intersection = ProjectionUtils.PointProjectionOnPlane(planeToShift.Normal, planeToShift.Origin, pointToMeasure);
                
                // The list only ever holds this one distance, so the Min taken below is just that
                // value.
                distancesToDimTriedToShift.Add(pointToMeasure.DistanceTo(intersection));
                ShiftDimensionLineItem outRes = new ShiftDimensionLineItem
                {
                    _dimPlane = planeToShift,
                    _realOffset = distancesToDimTriedToShift.Min(),
                    _elementToDimVec = intersection.Subtract(pointToMeasure).Normalize(),
                    _neededOffset = offsetNearestDimension,
                };
                // The needed gap is the snap distance times the view scale. For example, with a
                // real gap of 2.0, snap 0.03 and scale 20, the needed gap is 0.6 and the shift is
                // 1.4.
                outRes._distanceToShift = outRes._realOffset - outRes._neededOffset*viewScale;

                // A zero vector means the start point already lies on the plane, so defaultPush
                // supplies a direction.
                if (outRes._elementToDimVec.IsAlmostEqualTo(XYZ.Zero)) outRes._elementToDimVec = defaultPush;
                // A direction other than defaultPush means the dimension sits on the opposite
                // side. Then the needed gap is added, so in the example the shift becomes 2.0 +
                // 0.6 = 2.6.
                if (!outRes._elementToDimVec.IsAlmostEqualTo(defaultPush))
                {
                    outRes._distanceToShift = outRes._realOffset + outRes._neededOffset * viewScale;
                }
                // A positive shift moves the dimension toward the other dimension's point. In the
                // example, 1.4 leaves a 0.6 gap, and 2.6 carries it across to 0.6 beyond. A
                // negative shift, such as 0.2 − 0.6 = −0.4, moves it 0.4 farther away.
                if (outRes._distanceToShift > 0)
                {
                    outRes._shiftVec = outRes._elementToDimVec.Negate() * outRes._distanceToShift;
                }else
                {
                    outRes._shiftVec = outRes._elementToDimVec * Math.Abs(outRes._distanceToShift);
                }
                return outRes;
            }
            else
            {
                // Only reached when the dimension has no Location.
                return default(ShiftDimensionLineItem);
            }
        }
        public static XYZ GetDimensionDirectionVec(Dimension dimension)
        {
            // Uses raw parameters 0 and 0.5 and points from the 0.5 point back to the 0 point, so
            // on a line it is opposite to the line's Direction.
            return dimension.Curve.Evaluate(0, false).Subtract(dimension.Curve.Evaluate(0.5, false)).Normalize();
        }

        public static double GetDimensionSnapDistance(Dimension dimension)
        {
            try
            {
                if (dimension != null)
                {
                    return GetDimensionSnapDistance(dimension.DimensionType);
                }
            }
            catch { }
            return 0;
        }

        public static double GetDimensionSnapDistance(DimensionType dt)
        {
            try
            {
                // The value is multiplied by the view scale elsewhere to get a model-space gap. A
                // missing parameter throws and gives 0.
                return dt.GetParameter(BuiltInParameter.DIM_STYLE_DIM_LINE_SNAP_DIST).AsDouble();
            }
            catch { }
            return 0;
        }
        public static XYZ GetDimensionStartPoint(this Dimension dimension)
        {
            // Bound curves give their end point. Unbound ones, as on multi-segment dimensions,
            // fall back to the segment points.
            if (dimension.Curve.IsBound)
                return CurveUtils.GetEndPoint(dimension.Curve, 0);
            else
                return GetDimensionStartPointFromSegments(dimension);
        }
        public static XYZ GetDimensionEndPoint(this Dimension dimension)
        {
            if (dimension.Curve.IsBound)
                return CurveUtils.GetEndPoint(dimension.Curve, 1);
            else
                return GetDimensionEndPointFromSegments(dimension);
        }

        public static List<DimensionType> GetLinearDimensionTypesInProject(Document doc)
        {
            List<Element> dimensionTypes = CollectorUtils.GetElementTypesOfClass(doc, typeof(DimensionType));
            List<DimensionType> res = new List<DimensionType>();
            if (dimensionTypes != null && dimensionTypes.Count > 0)
            {
                try
                {
                    // If Cast or a filter throws, res keeps whatever the last completed step
                    // produced, which may be the empty list.
                    res = dimensionTypes.Cast<DimensionType>().ToList();
                    // Keeps Linear and LinearFixed styles and excludes spot dimension types.
                    res = res.FindAll(x => x != null && (x.StyleType == DimensionStyleType.Linear || x.StyleType == DimensionStyleType.LinearFixed) 
                    && !(x is SpotDimensionType));
                    // Keeps only types that carry the LINEAR_DIM_TYPE parameter.
                    res = res.FindAll(x => HasLinearParameterVisible(x.ParametersSet())).ToList();
                }
                catch { }
            }
            return res;
        }

        public static bool HasLinearParameterVisible(Autodesk.Revit.DB.ParameterSet ps)
        {
            try
            {
                foreach (object obj in ps)
                {
                    // A parameter whose Definition is not an InternalDefinition throws, which ends
                    // the scan with false even if the wanted parameter comes later.
                    BuiltInParameter bip = ((obj as Parameter).Definition as InternalDefinition).BuiltInParameter;
                    if (bip == BuiltInParameter.LINEAR_DIM_TYPE) return true;
                   
                }
            }
            catch { }
            return false;
        }

        public static DimensionType GetDefaultLinearDimensionType(Document doc)
        {
            if (doc!= null)
            {
                // An unset default gives InvalidElementId and so null.
                ElementId dimTypeId = doc.GetDefaultElementTypeId(ElementTypeGroup.LinearDimensionType);
                if (dimTypeId != ElementId.InvalidElementId) return CollectorUtils.GetElement(doc, dimTypeId) as DimensionType;
            }
            return null;
        }

        public static double GetSnapDistanceInView(Autodesk.Revit.DB.View v, Autodesk.Revit.DB.DimensionType dt = null)
        {
            try
            {
                if (v!=null)
                {
                    // Falls back to the project's default linear type. The result is snap distance
                    // times scale, for example 0.03 × 50 = 1.5.
                    if (dt == null) dt = GetDefaultLinearDimensionType(v.Document);
                    if (dt != null)
                        return GetDimensionSnapDistance(dt) * v.Scale;
                }
            }
            catch { }
            return 0;
        }
        /// <summary>
        /// Scale used by GetRealOffset when the caller supplies none.
        /// </summary>
        const int DEFAULT_VIEW_SCALE = 20;

        public static List<Element> GetElements(this Dimension dimension)
        {
            try
            {
                Document doc = dimension.Document;
                //References can be of element type or several other type that are linked to faces of this element. 
                //This means that we won't have the element as reference in dimension reference. 
                List<Element> outRes = new List<Element>();
                foreach (Reference r in dimension.References)
                {
                    try
                    {
                        Element el = CollectorUtils.GetElement(doc, r.ElementId);
                        // A reference into a link instance is resolved to the element inside the
                        // linked document. Otherwise the host-document element is used, and
                        // references that throw are skipped.
                        if (el is RevitLinkInstance rli && r.LinkedElementId != ElementId.InvalidElementId) el = CollectorUtils.GetElement(rli.GetLinkDocument(), r.LinkedElementId);
                        outRes.Add(el);
                    }
                    catch { }
                }
                return outRes;
            }
            catch (System.Exception)
            {
            }
            return null;
        }

        public static bool HasMinusSegments(Dimension dimension)
        {
            try
            {
                if (dimension != null && dimension.Segments != null)
                {
                    foreach (DimensionSegment ds in dimension.Segments)
                    {
                        // A dimension without segments reports false.
                        if (ds.Value.Value.IsNegative()) return true;
                    }
                }
            }
            catch { }
            return false;
        }

        public static Line GetBoundDimensionLine(Dimension dim)
        {
            Line res = dim.GetLocationCurveLine();
            if (res != null && !res.IsBound)
            {
                // An unbound line is rebuilt from its origin along its direction for the total
                // measured length. For example, segments of 1.0 and 2.5 put the end at origin +
                // 3.5 × Direction.
                XYZ p1 = res.Origin;
                XYZ p2 = res.Origin;
                // Single-value dimensions use Value. Segments without a value add nothing to the
                // length.
                if (dim.Segments != null && !dim.Value.HasValue)
                {
                    //have segments
                    foreach (DimensionSegment ds in dim.Segments)
                    {
                        if (ds.Value.HasValue)
                        {
                            p2 = p2 + res.Direction * ds.Value.Value;
                        }
                    }
                }
                else
                {
                    p2 = p2 + res.Direction * dim.Value.Value;
                }
                res = LineUtils.NewLineBound(p1, p2);
            }
            return res;
        }

        public static Dimension FlipDimension(Dimension dim)
        {
            try
            {
                // Creates a replacement in the same view and type, with the line reversed and the
                // references in reverse order, then deletes the original, so it needs a
                // transaction. A non-line curve passes null, which throws and returns the original
                // dimension untouched.
                Dimension flippedRes = dim?.Document.Create.NewDimension(dim.View, ((dim.Curve as Line)?.ReverseLine()), Reverse(dim.References), dim.DimensionType);
                if (flippedRes != null)
                {
                    dim.DeleteElement();
                    return flippedRes;
                }
            }
            catch { }
            return dim;
        }

        public static ReferenceArray ToReferenceArray(List<Reference> referenceList)
        {
            // Null or empty input gives a new empty array rather than null.
            if (referenceList != null && referenceList.Any())
            {
                ReferenceArray ra = new ReferenceArray();
                for (int i = 0; i < referenceList.Count; i++)
                {
                    ra.Append(referenceList[i]);
                }
                return ra;
            }
            return new ReferenceArray();
        }
        public static List<Reference> ReferenceArrayToList(ReferenceArray ra)
        {
            List<Reference> refRes = new List<Reference>();
            if (ra != null && ra.Size > 0)
            {
                foreach (Reference r in ra)
                    refRes.Add(r);
            }
            return refRes;
        }

        public static ReferenceArray Reverse(ReferenceArray ra)
        {
            ReferenceArray reverseRes = new ReferenceArray();
            if (ra != null && ra.Size > 0)
            {
                // Copies from last to first. Null or empty input gives an empty array.
                for (int i = ra.Size - 1; i >= 0; i--)
                {
                    reverseRes.Append(ra[i]);
                }
            }
            return reverseRes;
        }

        /// <summary>
        /// Return List of XYZ of endpoints of dimensions. I.E. If references are A, B, C returns first A and last C.
        /// </summary>
        public static List<XYZ> GetDimensionEndpoints(IEnumerable<Dimension> dimensions)
        {
            List<XYZ> refRes = new List<XYZ>();
            if (dimensions != null)
            {
                foreach (Dimension dim in dimensions)
                {
                    // Passing true lets single-segment dimensions contribute their two points as
                    // well.
                    List<ReferenceAndPointInDimension> refList = GetReferencesAndPoints(dim, true);
                    // The first entry is segment 0's outer point, and the last is the final valid
                    // segment's inner point.
                    if (refList.Count >= 2)
                    {
                        refRes.Add(refList.FirstOrDefault().Point);
                        refRes.Add(refList.LastOrDefault().Point);
                    }
                }
            }
            return refRes;
        }

        /// <summary>
        /// Return the first ReferenceAndPointFromDimension in dimension segments, returns null if not successful
        /// </summary>
        public static XYZ GetDimensionStartPointFromSegments(Dimension dim)
        {
            return GetReferencesAndPoints(dim, true).FirstOrDefault()?.Point;
        }

        /// <summary>
        /// Return the last ReferenceAndPointFromDimension in dimension segments, returns null if not successful
        /// </summary>
        public static XYZ GetDimensionEndPointFromSegments(Dimension dim)
        {
            return GetReferencesAndPoints(dim, true).LastOrDefault()?.Point;
        }

        public static List<ReferenceAndPointInDimension> GetReferencesAndPoints(Dimension dimension, 
            bool includeStartEndPointsWhenNoSegments = false)
        {
            List<ReferenceAndPointInDimension> outRes = new List<ReferenceAndPointInDimension>();
            try
            {
                if (dimension?.Segments != null)
                {
                    if (dimension.NumberOfSegments > 0)
                    {
                       // Called before segment origins and values are read.
                       TransformationUtils.MoveElementToRefresh(dimension);
                        if (dimension.Curve is Line line)
                        {
                            bool isOrdinate = IsDimensionOrdinate(dimension);
                            XYZ d = line.Direction;
                            for (var i = 0; i < dimension.Segments.Size; i++)
                            {
                                DimensionSegment segment = dimension.Segments[i];
                                try
                                {
                                    if (IsSegmentValid(segment))
                                    {
                                        XYZ p = segment.Origin;
                                        // Treats the segment Origin as the segment middle. For
                                        // example, origin (5,0,0), direction X and value 4 give
                                        // points at (3,0,0) and (7,0,0).
                                        XYZ dimensionPointExtra = p + d.Negate() * segment.Value.Value / 2;
                                        XYZ dimensionPointIntra = p + d * segment.Value.Value / 2;
                                        // For ordinate dimensions the Origin is taken as the far
                                        // point and the other point is a full value back. Origin
                                        // (7,0,0) with value 4 gives (3,0,0).
                                        if (isOrdinate)
                                        {
                                            dimensionPointIntra = segment.Origin;
                                            dimensionPointExtra = dimensionPointIntra + d.Negate() * segment.Value.Value;
                                        }

                                        // Segment i pairs reference i with reference i + 1, so
                                        // inner references appear twice. An invalid segment is
                                        // skipped and leaves a gap in the pairs.
                                        ReferenceAndPointInDimension extraPointWithRef = new ReferenceAndPointInDimension(dimension.References[i], dimensionPointExtra);
                                        ReferenceAndPointInDimension intraPointWithRef = new ReferenceAndPointInDimension(dimension.References[i + 1], dimensionPointIntra);
                                        outRes.Add(extraPointWithRef);
                                        outRes.Add(intraPointWithRef);
                                    }
                                }
                                catch
                                {
                                }
                            }
                        }
                    }
                    else
                    {
                        // Only the first two references are used, and nothing is produced unless
                        // the flag is set.
                        if (includeStartEndPointsWhenNoSegments && dimension.References.Size >= 2)
                        {
                            // The offset is half the value, for example 4 gives 2 on each side of
                            // the origin. A missing or non-positive value falls back to 1.0.
                            double dimensionLineDirectionVectorOffsetMultiply = 1.0d;
                            if (dimension.Value.HasValue && dimension.Value.Value.IsMoreThenZero())
                            {
                                dimensionLineDirectionVectorOffsetMultiply = dimension.Value.Value / 2.0d;
                            }
                            ReferenceAndPointInDimension extraPointWithRef = new ReferenceAndPointInDimension(dimension.References[0], dimension.Origin + VectorUtils.GetVectorOfCurve(dimension.Curve).Negate() * dimensionLineDirectionVectorOffsetMultiply);
                            ReferenceAndPointInDimension intraPointWithRef = new ReferenceAndPointInDimension(dimension.References[1], dimension.Origin + VectorUtils.GetVectorOfCurve(dimension.Curve) * dimensionLineDirectionVectorOffsetMultiply);
                            outRes.Add(extraPointWithRef);
                            outRes.Add(intraPointWithRef);
                        }                                         
                    }                        
                }
            }
            catch
            {
            }
            return outRes;
        }

        private static bool IsSegmentValid(DimensionSegment seg)
        {
            // Segments without a value are rejected, as are values failing IsZeroOrMore, so such
            // segments give no points.
            bool val = seg?.Value.HasValue ?? false;
            if (val)
            {
                val = seg.Value.Value.IsZeroOrMore();
            }
            return val;
        }
        public static bool IsDimensionOrdinate(Dimension dim)
        {
            bool isOrdinate = false;
            try
            {
                if (dim != null)
                {
                    // Only an integer value of exactly 3 counts here. A missing parameter gives −1
                    // and so false.
                    isOrdinate = dim.DimensionType.GetParameterValueAsInteger(BuiltInParameter.LINEAR_DIM_TYPE, -1) == 3;
                }
            }
            catch
            {
            }
            return isOrdinate;
        }
    }

    /// <summary>
    /// Mutable pair of a dimension reference and the point where the code places it on the
    /// dimension line.
    /// </summary>
    public class ReferenceAndPointInDimension
    {
        public ReferenceAndPointInDimension(Reference reference, XYZ point)
        {
            Reference = reference;
            Point = point;
        }

        public Reference Reference { get; set; }
        public XYZ Point { get; set; }
    }
}
