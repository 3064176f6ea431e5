/*
 * Produces a short, stable fingerprint of an element's solid geometry, so that elements with the
 * same shape and size get the same string. Compute gathers the element's non-empty solids and
 * builds an orthonormal frame from its location curve or from the longest world axis. It then
 * casts a three-by-three grid of lines along the length axis and records the filled stretches of
 * each line as quantized intervals. The grid text is also built mirrored, the smaller of the two
 * strings is kept, and it is prefixed with the quantized overall size and reduced to a SHA-256
 * prefix. Any failure or shape with no filled stretch yields null.
 */
using GarveDex.Geometry;
using GarveDex.Geometry.Extensions;

using Autodesk.Revit.DB;

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace GarveDex.Revit.Extentions.Common.Controls.SortMarkClasses.Controllers
{
    /// <summary>
    /// Вычисляет сигнатуру формы элемента Revit.
    /// 
    /// Идея:
    /// 1. Берём solid элемента.
    /// 2. Определяем локальную систему:
    ///    - Length = основное направление элемента:
    ///      для трубы/кабеля обычно LocationCurve.Direction,
    ///      для остальных — самая длинная ось bounding box.
    ///    - Width и Height = поперечные оси.
    /// 3. Внутри геометрии делаем сетку линий вдоль Length.
    /// 4. Пересечение любой линии с любым solid считается заполнением.
    /// 5. Заполненные участки склеиваются, если есть перекрытие/стык.
    /// 6. Каждая линия описывается картой:
    ///      empty
    ///      0-120
    ///      0-45,70-120
    /// 7. Все карты склеиваются вместе с габаритами и хэшируются в строку сигнатуры.
    /// </summary>
    internal class SMLineScanShapeSignatureCalculator
    {
        /// <summary>
        /// Orthonormal right-handed axes plus the point extents measured along them; built once per
        /// element and only read afterwards.
        /// </summary>
        private sealed class ScanFrame
        {
            public ScanFrame(
                XYZ lengthDirection,
                XYZ widthDirection,
                XYZ heightDirection,
                LocalBounds bounds)
            {
                LengthDirection = lengthDirection;
                WidthDirection = widthDirection;
                HeightDirection = heightDirection;
                Bounds = bounds;
            }

            public XYZ LengthDirection { get; }
            public XYZ WidthDirection { get; }
            public XYZ HeightDirection { get; }
            public LocalBounds Bounds { get; }
        }

        /// <summary>
        /// Extents of the element's points projected on the frame axes; the values are absolute dot
        /// products, not offsets from an origin.
        /// </summary>
        private sealed class LocalBounds
        {
            public double MinL { get; set; }
            public double MaxL { get; set; }

            public double MinW { get; set; }
            public double MaxW { get; set; }

            public double MinH { get; set; }
            public double MaxH { get; set; }

            public double Length => MaxL - MinL;
            public double Width => MaxW - MinW;
            public double Height => MaxH - MinH;
        }

        /// <summary>
        /// A filled stretch on one scan line, in units measured from MinL, so a value runs from 0
        /// up to the element's length.
        /// </summary>
        private struct Interval
        {
            public Interval(double start, double end)
            {
                Start = start;
                End = end;
            }

            public double Start { get; set; }
            public double End { get; set; }
            public double Length => End - Start;
        }

        /// <summary>
        /// Serves as the grid step for quantizing sizes, the overshoot of scan lines past the
        /// bounds, the gap that still merges two stretches, and the smallest length an element may
        /// have.
        /// </summary>
        private const double LengthToleranceFeet = 0.0164041994750656;

        /// <summary>
        /// Clipped pieces no longer than this are dropped before merging, which removes slivers
        /// such as those clamped to zero length at the line ends.
        /// </summary>
        private const double MinSegmentLengthFeet = 0.00328083989501312;

        /// <summary>
        /// Relative positions across width and height where the lines are cast; they are symmetric
        /// about 0.5, so mirroring the width index lands on another sample position.
        /// </summary>
        private static readonly double[] CrossSectionSamples = new[]
        {
            0.25,
            0.5,
            0.75
        };

        /// <summary>
        /// Returns null when no signature can be built, otherwise the 16 uppercase hex characters
        /// of the first 8 SHA-256 bytes of the signature text.
        /// </summary>
        public string Compute(Element element)
        {
            var signature = ComputeSignature(element);

            if (string.IsNullOrEmpty(signature))
            {
                return null;
            }

            return GetShortHash(signature);
        }

        private string ComputeSignature(Element element)
        {
            try
            {
                // Solids without volume are filtered out so empty or degenerate geometry does not
                // produce a frame.
                var solids = SolidUtilities.GetSolids(element, false)
                    .Where(s => s != null && s.Volume > 0)
                    .ToList();

                if (solids.Count == 0)
                {
                    return null;
                }

                var frame = CreateScanFrame(element, solids);
                if (frame == null || frame.Bounds.Length < LengthToleranceFeet)
                {
                    return null;
                }

                var profile = GetCanonicalProfile(solids, frame);
                // Each non-empty line contributes at least one "start-end" pair, so a missing dash
                // means every scan line read "empty" and no useful signature exists.
                if (!profile.Contains("-"))
                {
                    return null;
                }

                // Sizes come first in the signature, so two shapes with the same grid pattern but
                // different dimensions still differ.
                return QuantizeLength(frame.Bounds.Length)
                    + "x" + QuantizeLength(frame.Bounds.Width)
                    + "x" + QuantizeLength(frame.Bounds.Height)
                    + ";" + profile;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Делает сигнатуру независимой от выбранного направления длины. Строим два строковых
        /// представления всей сетки — исходное и перевернутое (зеркальное) — и выбираем меньшее.
        /// Это важно для зеркальных воздуховодов и для фитингов, где локальная ось может быть разной.
        /// </summary>
        private string GetCanonicalProfile(List<Solid> solids, ScanFrame frame)
        {
            // With three samples the grid holds nine lines, stored row by row by height and then
            // width.
            var samples = CrossSectionSamples.Length;
            var straight = new string[samples * samples];
            var reversed = new string[straight.Length];

            for (int hi = 0; hi < samples; hi++)
            {
                for (int wi = 0; wi < samples; wi++)
                {
                    double w = Lerp(
                        frame.Bounds.MinW,
                        frame.Bounds.MaxW,
                        CrossSectionSamples[wi]);

                    double h = Lerp(
                        frame.Bounds.MinH,
                        frame.Bounds.MaxH,
                        CrossSectionSamples[hi]);

                    var line = CreateScanLine(frame, w, h);
                    var intervals = GetMergedIntervals(
                        solids,
                        line,
                        frame.Bounds.MinL,
                        frame.Bounds.MaxL);

                    int index = hi * samples + wi;
                    // Example: hi = 1, wi = 0 gives index 3 and mirrorIndex 5. Flipping the width
                    // index while also reversing positions along length negates two axes of the
                    // right-handed frame, so the reversed grid is the same shape turned 180
                    // degrees about the height axis.
                    int mirrorIndex = hi * samples + (samples - 1 - wi);
                    straight[index] = SerializeIntervals(intervals, frame.Bounds.Length, false);
                    reversed[mirrorIndex] = SerializeIntervals(intervals, frame.Bounds.Length, true);
                }
            }

            string straightProfile = string.Join("|", straight);
            string reversedProfile = string.Join("|", reversed);
            // Ordinal comparison picks one of the two readings, so a shape and its turned copy
            // give identical text whichever way the length axis was chosen.
            return string.CompareOrdinal(straightProfile, reversedProfile) <= 0
                ? straightProfile
                : reversedProfile;
        }

        private Line CreateScanLine(ScanFrame frame, double w, double h)
        {
            // Немного выходим за габарит,
            // чтобы линии не начинались ровно на грани solid.
            var start = ToModelPoint(
                frame,
                frame.Bounds.MinL - LengthToleranceFeet,
                w,
                h);

            var end = ToModelPoint(
                frame,
                frame.Bounds.MaxL + LengthToleranceFeet,
                w,
                h);

            // The frame basis is orthonormal, so ToModelPoint turns the local coordinates back
            // into model coordinates.
            return Line.CreateBound(start, end);
        }

        private List<Interval> GetMergedIntervals(
            List<Solid> solids,
            Line scanLine,
            double minL,
            double maxL)
        {
            var raw = new List<Interval>();

            foreach (var solid in solids)
            {
                // Each solid is clipped separately and all pieces go into one list, so overlapping
                // solids simply merge into a single stretch later.
                var clippedCurves = SolidUtilities.ClipBySolid(solid, scanLine);

                foreach (var curve in clippedCurves)
                {
                    // The scan line runs along the frame's length axis, so its direction is the
                    // axis used for projection.
                    var interval = ToInterval(
                        curve,
                        scanLine.Direction,
                        minL,
                        maxL);

                    if (interval.Length > MinSegmentLengthFeet)
                    {
                        raw.Add(interval);
                    }
                }
            }

            // Intervals from different solids arrive in arbitrary order; merging sorts them first.
            return MergeIntervals(raw);
        }

        private Interval ToInterval(
            Curve curve,
            XYZ lengthDirection,
            double minL,
            double maxL)
        {
            var p0 = curve.GetEndPoint(0);
            var p1 = curve.GetEndPoint(1);

            // Projecting the endpoints gives length coordinates directly comparable with MinL and
            // MaxL.
            double l0 = p0.DotProduct(lengthDirection);
            double l1 = p1.DotProduct(lengthDirection);

            // Example: minL = 10, maxL = 20, endpoints projecting to 9.99 and 15 give a = 0 and b
            // = 5, so the overshoot outside the bounds is cut away and the stretch becomes 0 to 5.
            double a = Clamp(l0, minL, maxL) - minL;
            double b = Clamp(l1, minL, maxL) - minL;

            // Min and Max make the interval independent of the clipped curve's orientation.
            return new Interval(
                Math.Min(a, b),
                Math.Max(a, b));
        }

        private List<Interval> MergeIntervals(List<Interval> intervals)
        {
            var result = new List<Interval>();

            // Sorting by start lets one pass merge everything, because any later stretch can only
            // touch the most recent merged one.
            foreach (var item in intervals.OrderBy(x => x.Start))
            {
                if (result.Count == 0)
                {
                    result.Add(item);
                    continue;
                }

                var last = result[result.Count - 1];

                // Если есть пересечение или стык:
                // 0–45 и 45–120 превращаются в 0–120.
                if (item.Start <= last.End + LengthToleranceFeet)
                {
                    // Interval is a struct, so last is a copy and must be written back into the
                    // list for the extension to stick.
                    last.End = Math.Max(last.End, item.End);
                    result[result.Count - 1] = last;
                }
                else
                {
                    // A gap wider than the tolerance keeps the stretches separate, giving output
                    // such as 0-45,70-120.
                    result.Add(item);
                }
            }

            return result;
        }

        private string SerializeIntervals(
            List<Interval> intervals,
            double length,
            bool reverseLength)
        {
            if (intervals.Count == 0)
            {
                return "empty";
            }

            var parts = new List<string>();

            // Reversal walks the list backwards and maps each stretch to length minus its ends, so
            // the output stays in ascending order. Example: length 120 with 0-45 and 70-120 reads
            // 0-50,75-120.
            var orderedIntervals = reverseLength
                ? intervals.AsEnumerable().Reverse()
                : intervals;

            foreach (var item in orderedIntervals)
            {
                double start = item.Start;
                double end = item.End;

                if (reverseLength)
                {
                    start = length - item.End;
                    end = length - item.Start;
                }

                var startSignature = QuantizeLength(start);
                var endSignature = QuantizeLength(end);

                // A stretch that quantizes to a single point carries no shape information and is
                // left out; if every stretch is left out the line reads "empty".
                if (startSignature == endSignature)
                {
                    continue;
                }

                parts.Add(startSignature + "-" + endSignature);
            }

            return parts.Count > 0
                ? string.Join(",", parts)
                : "empty";
        }

        private ScanFrame CreateScanFrame(
            Element element,
            List<Solid> solids)
        {
            var points = GetSolidPoints(solids);

            // Bounding-box corners are used only when no points could be taken from the solids.
            if (points.Count == 0)
            {
                points = GetBoundingBoxPoints(element);
            }

            if (points.Count == 0)
            {
                return null;
            }

            XYZ lengthDirection;

            // Для труб, кабелей, жгутов и т.п.
            // основное направление — curve.Direction.
            if (!TryGetLocationCurveDirection(element, out lengthDirection))
            {
                // Для всего остального — самая длинная ось bounding box.
                lengthDirection = GetLongestWorldDirection(points);
            }

            // Guards against a missing or zero direction before normalizing, since both fallback
            // paths feed this check.
            if (lengthDirection == null || lengthDirection.GetLength() <= 0)
            {
                return null;
            }

            lengthDirection = lengthDirection.Normalize();

            var widthDirection = GetPerpendicularDirection(
                lengthDirection);

            // Базис должен оставаться правосторонним.
            var heightDirection = lengthDirection
                .CrossProduct(widthDirection)
                .Normalize();

            var bounds = GetLocalBounds(
                points,
                lengthDirection,
                widthDirection,
                heightDirection);

            return new ScanFrame(
                lengthDirection,
                widthDirection,
                heightDirection,
                bounds);
        }

        private bool TryGetLocationCurveDirection(
            Element element,
            out XYZ direction)
        {
            direction = null;

            try
            {
                // Elements without a location curve return false here and fall back to the longest
                // world axis.
                var locationCurve = element.Location as LocationCurve;

                var curve = locationCurve?.Curve;

                if (curve == null)
                {
                    return false;
                }

                var p0 = curve.GetEndPoint(0);
                var p1 = curve.GetEndPoint(1);

                // The direction is taken from the chord between the curve's endpoints, so for an
                // arc it is the chord direction, not a tangent.
                var rawDirection = p1 - p0;

                if (rawDirection.GetLength() <= 0)
                {
                    return false;
                }

                direction = rawDirection.Normalize();

                return true;
            }
            catch
            {
                return false;
            }
        }

        private XYZ GetLongestWorldDirection(List<XYZ> points)
        {
            double dx = points.Max(p => p.X) - points.Min(p => p.X);
            double dy = points.Max(p => p.Y) - points.Min(p => p.Y);
            double dz = points.Max(p => p.Z) - points.Min(p => p.Z);

            // Ties prefer X, then Y; a cube, for example, always scans along X.
            if (dx >= dy && dx >= dz)
            {
                return XYZ.BasisX;
            }

            if (dy >= dx && dy >= dz)
            {
                return XYZ.BasisY;
            }

            return XYZ.BasisZ;
        }

        private XYZ GetPerpendicularDirection(XYZ lengthDirection)
        {
            // Z is used as the helper vector unless the length axis is within the 0.9 cosine limit
            // of vertical, where the cross product with Z would become too short to normalize
            // reliably.
            XYZ baseVector = Math.Abs(lengthDirection.DotProduct(XYZ.BasisZ)) < 0.9
                ? XYZ.BasisZ
                : XYZ.BasisX;

            return baseVector.CrossProduct(lengthDirection).Normalize();
        }

        private LocalBounds GetLocalBounds(
            List<XYZ> points,
            XYZ l,
            XYZ w,
            XYZ h)
        {
            // Every point is projected on all three axes; the ranges define where scan lines start
            // and end and where the grid samples lie.
            return new LocalBounds
            {
                MinL = points.Min(p => p.DotProduct(l)),
                MaxL = points.Max(p => p.DotProduct(l)),

                MinW = points.Min(p => p.DotProduct(w)),
                MaxW = points.Max(p => p.DotProduct(w)),

                MinH = points.Min(p => p.DotProduct(h)),
                MaxH = points.Max(p => p.DotProduct(h))
            };
        }

        private List<XYZ> GetSolidPoints(List<Solid> solids)
        {
            try
            {
                // Any exception from collecting the points yields an empty list, which sends
                // CreateScanFrame to the bounding-box fallback.
                return solids.GetPoints().ToList();
            }
            catch
            {
                return new List<XYZ>();
            }
        }

        private List<XYZ> GetBoundingBoxPoints(Element element)
        {
            var result = new List<XYZ>();

            var b = BoundingBoxUtils.GetBoundingBox(element, null);
            if (b == null)
            {
                return result;
            }

            // All eight corners are added so that projecting onto a tilted frame still covers the
            // whole box.
            result.Add(new XYZ(b.Min.X, b.Min.Y, b.Min.Z));
            result.Add(new XYZ(b.Min.X, b.Min.Y, b.Max.Z));
            result.Add(new XYZ(b.Min.X, b.Max.Y, b.Min.Z));
            result.Add(new XYZ(b.Min.X, b.Max.Y, b.Max.Z));
            result.Add(new XYZ(b.Max.X, b.Min.Y, b.Min.Z));
            result.Add(new XYZ(b.Max.X, b.Min.Y, b.Max.Z));
            result.Add(new XYZ(b.Max.X, b.Max.Y, b.Min.Z));
            result.Add(new XYZ(b.Max.X, b.Max.Y, b.Max.Z));

            return result;
        }

        private XYZ ToModelPoint(
            ScanFrame frame,
            double l,
            double w,
            double h)
        {
            return frame.LengthDirection * l
                 + frame.WidthDirection * w
                 + frame.HeightDirection * h;
        }

        private string GetShortHash(string value)
        {
            using (var sha = System.Security.Cryptography.SHA256.Create())
            {
                var bytes = Encoding.UTF8.GetBytes(value);
                var hash = sha.ComputeHash(bytes);

                // Only the first 8 of the 32 hash bytes are kept, formatted as hex with the
                // separating dashes removed.
                return BitConverter.ToString(hash, 0, 8)
                    .Replace("-", string.Empty);
            }
        }

        private string QuantizeLength(double value)
        {
            // Values snap to the nearest multiple of the tolerance, so small modelling differences
            // give identical text. Example: 2.4 tolerances becomes 2 tolerances. Math.Round uses
            // round-half-to-even for exact midpoints.
            double q =
                Math.Round(value / LengthToleranceFeet)
                * LengthToleranceFeet;

            // Invariant culture and at most five decimals keep the text the same on any system
            // locale.
            return q.ToString(
                "0.#####",
                CultureInfo.InvariantCulture);
        }

        private double Lerp(double a, double b, double t)
        {
            // Example: a = 2, b = 6, t = 0.25 gives 3.
            return a + (b - a) * t;
        }

        private double Clamp(
            double value,
            double min,
            double max)
        {
            // Restricts value to the range min to max; ToInterval relies on this to cut the scan
            // line's overshoot.
            return Math.Max(min, Math.Min(max, value));
        }
    }
}
