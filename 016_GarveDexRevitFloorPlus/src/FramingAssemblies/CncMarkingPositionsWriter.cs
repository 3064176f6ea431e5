using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using GarveDex.ElementExtentions.StorageClasses.CNC;
using GarveDex.ElementExtentions.StorageClasses.CNC.DataClasses;
using GarveDex.Geometry;
using GarveDex.Revit.FramingExtensions4D.Classes.Selection;

namespace GarveDex.Revit.FloorPlus.FramingAssemblies
{
    /// <summary>
    /// Writes on each member of the frames picked where the other members meet it, for the CNC machine to mark.
    /// </summary>
    public static class CncMarkingPositionsWriter
    {
        /// <summary>
        /// The member's text parameter that takes the positions: millimetres from the start of its location curve,
        /// rounded, ascending, ";" between.
        /// </summary>
        public const string PositionsParameter = "CNC Marking Positions";

        /// <summary>
        /// Writes the positions on the members of the frames selected (else picked): members along the frame's
        /// bottom-to-top vector count as studs, the others as plates. Cancelled where nothing is picked or no member
        /// takes the positions.
        /// </summary>
        public static Result WritePositions(UIDocument uiDoc)
        {
            var doc = uiDoc.Document;
            var written = 0;
            foreach (var frame in FramedHostObjectSelectionManager.GetHostsAndFramesFromStudOrHost(doc, uiDoc).SelectMany(h => h.Frames))
            {
                var beams = frame.GetAllFrameBeams(doc);
                var up = (frame.CommonWallFrameInfo?.FrameV ?? frame.FramingHost.Fv).BottomToTop;
                var members = CncElementUtils.ExtractLocationCurvesForTrussMembers(beams.Where(b => IsAlong(b, up)).ToList(), CNCElementType.Stud)
                    .Concat(CncElementUtils.ExtractLocationCurvesForTrussMembers(beams.Where(b => !IsAlong(b, up)).ToList(), CNCElementType.Plate))
                    .ToList();
                var studsOnPlates = StudsBetweenPlates(members).ToList();
                foreach (var member in members)
                {
                    var start = member.CurveOfInstance.GetEndPoint(0);
                    var positions = (CncElementUtils.GetIntersectingMembers(member, members, CncType.HowickV2, null, false) ?? new List<CNCElement>())
                        .Select(x => x.PointOfInstance)
                        .Concat(studsOnPlates.Where(x => x.Stud == member).Select(x => x.OnStud))
                        .Concat(studsOnPlates.Where(x => x.Plate == member).Select(x => x.OnPlate))
                        .Select(x => Math.Round(UnitUtils.ConvertFromInternalUnits(x.DistanceTo(start), UnitTypeId.Millimeters)))
                        .Distinct().OrderBy(x => x).Select(x => x.ToString(CultureInfo.InvariantCulture));
                    var parameter = member.InstanceElement.LookupParameter(PositionsParameter);
                    if (parameter != null && !parameter.IsReadOnly && parameter.Set(string.Join(";", positions)))
                        written++;
                }
            }
            return written > 0 ? Result.Succeeded : Result.Cancelled;
        }

        private static bool IsAlong(FamilyInstance beam, XYZ direction)
        {
            var curve = (beam.Location as LocationCurve)?.Curve;
            return curve != null && Math.Abs((curve.GetEndPoint(1) - curve.GetEndPoint(0)).Normalize().DotProduct(direction)) > 0.5;
        }

        /// <summary>
        /// Where each stud meets the plates it stands between, which its line ends short of (at their faces): beyond
        /// each of its ends, the nearest plate that its line crosses. The point on the stud is that end; on the plate,
        /// where the stud's line crosses it.
        /// </summary>
        private static IEnumerable<(CNCElement Stud, XYZ OnStud, CNCElement Plate, XYZ OnPlate)> StudsBetweenPlates(List<CNCElement> members)
        {
            var plates = members.Where(x => x.MemberType == CNCElementType.Plate).ToList();
            foreach (var stud in members.Where(x => x.MemberType == CNCElementType.Stud && x.CurveOfInstance is Line))
            {
                var line = (Line)stud.CurveOfInstance;
                foreach (var end in new[] { 0, 1 })
                {
                    var outward = end == 0 ? line.Direction.Negate() : line.Direction;
                    var plate = plates
                        .Select(x => (Plate: x, At: x.CurveOfInstance.GetCurvesIntersectionPoint(CurveUtils.MakeUnbound(line))))
                        .Where(x => x.At != null && (x.At - line.GetEndPoint(end)).DotProduct(outward) > -1e-6)
                        .OrderBy(x => (x.At - line.GetEndPoint(end)).DotProduct(outward))
                        .FirstOrDefault();
                    if (plate.Plate != null)
                        yield return (stud, line.GetEndPoint(end), plate.Plate, plate.At);
                }
            }
        }
    }
}
