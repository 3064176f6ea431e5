using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using GarveDex.ElementExtentions.StorageClasses.CNC;
using GarveDex.ElementExtentions.StorageClasses.CNC.DataClasses;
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
        /// Writes the positions on the members of the frames selected (else picked): vertical members count as studs,
        /// the others as plates. Cancelled where nothing is picked or no member takes the positions.
        /// </summary>
        public static Result WritePositions(UIDocument uiDoc)
        {
            var doc = uiDoc.Document;
            var written = 0;
            foreach (var frame in FramedHostObjectSelectionManager.GetHostsAndFramesFromStudOrHost(doc, uiDoc).SelectMany(h => h.Frames))
            {
                var beams = frame.GetAllFrameBeams(doc);
                var members = CncElementUtils.ExtractLocationCurvesForTrussMembers(beams.Where(IsVertical).ToList(), CNCElementType.Stud)
                    .Concat(CncElementUtils.ExtractLocationCurvesForTrussMembers(beams.Where(b => !IsVertical(b)).ToList(), CNCElementType.Plate))
                    .ToList();
                foreach (var member in members)
                {
                    var start = member.CurveOfInstance.GetEndPoint(0);
                    var positions = (CncElementUtils.GetIntersectingMembers(member, members, CncType.HowickV2, null, false) ?? new List<CNCElement>())
                        .Select(x => Math.Round(UnitUtils.ConvertFromInternalUnits(x.PointOfInstance.DistanceTo(start), UnitTypeId.Millimeters)))
                        .Distinct().OrderBy(x => x).Select(x => x.ToString(CultureInfo.InvariantCulture));
                    var parameter = member.InstanceElement.LookupParameter(PositionsParameter);
                    if (parameter != null && !parameter.IsReadOnly && parameter.Set(string.Join(";", positions)))
                        written++;
                }
            }
            return written > 0 ? Result.Succeeded : Result.Cancelled;
        }

        private static bool IsVertical(FamilyInstance beam)
        {
            var curve = (beam.Location as LocationCurve)?.Curve;
            return curve != null && Math.Abs((curve.GetEndPoint(1) - curve.GetEndPoint(0)).Normalize().Z) > 0.5;
        }
    }
}
