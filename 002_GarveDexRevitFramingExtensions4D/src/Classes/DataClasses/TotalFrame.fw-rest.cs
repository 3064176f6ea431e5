using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses
{
    public partial class TotalFrame
    {
        /// <summary>
        /// The top plates by row (the plate number: the beam's index in its segment), per segment.
        /// </summary>
        public List<Tuple<int, IEnumerable<IEnumerable<FamilyInstance>>>> GetTopProfileBeamsInRows(Document doc) =>
            BeamsInRows(doc, TopLeftProfileSegmentGroup?.Segments, TopRightProfileSegmentGroup?.Segments);

        public List<Tuple<int, IEnumerable<IEnumerable<FamilyInstance>>>> GetBottomProfileBeamsInRows(Document doc) =>
            BeamsInRows(doc, BottomLeftProfileSegmentGroup?.Segments, BottomRightProfileSegmentGroup?.Segments);

        public List<Tuple<int, IEnumerable<IEnumerable<FamilyInstance>>>> GetTopCoverBeamsInRows(Document doc) =>
            BeamsInRows(doc, TopCover?.Segments);

        public List<Tuple<int, IEnumerable<IEnumerable<FamilyInstance>>>> GetBottomPadBeamsInRows(Document doc) =>
            BeamsInRows(doc, BottomPad?.Segments);

        private static List<Tuple<int, IEnumerable<IEnumerable<FamilyInstance>>>> BeamsInRows<T>(Document doc, params IEnumerable<T>[] groups)
            where T : ProfileSegment
        {
            var beams = groups.Where(x => x != null).SelectMany(x => x)
                .Select(x => x?.ProfileCurve?.FramingBeamsMngr?.FramingBeams).Where(x => x != null).ToList();
            var rowCount = beams.Select(x => x.Count).DefaultIfEmpty(0).Max();
            return Enumerable.Range(0, rowCount).Select(row => Tuple.Create(row, beams.Where(x => x.Count > row)
                    .Select(x => x[row]?.GetBeam(doc) as FamilyInstance).Where(x => x != null)
                    .Select(x => (IEnumerable<FamilyInstance>)new[] { x }).ToList().AsEnumerable()))
                .ToList();
        }
    }
}
