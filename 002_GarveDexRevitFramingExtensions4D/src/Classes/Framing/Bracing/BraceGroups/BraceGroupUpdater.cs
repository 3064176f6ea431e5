using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using GarveDex.Geometry;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Bracing.Utils;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;
using GarveDex.Revit.FramingExtensions4D.Frame;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups
{
    /// <summary>
    /// Makes the brace groups of a frame: the braces that a group needs between its side studs, their beams, and the
    /// cuts between them and the studs (of the stud type's width).
    /// </summary>
    public class BraceGroupUpdater
    {
        private const double Tolerance = 1e-6;

        private readonly TotalFrame _frame;
        private readonly FramingHost _frameHost;
        private readonly FamilySymbol _studSymbol;

        public BraceGroupUpdater(TotalFrame frame, FramingHost frameHost, FamilySymbol studSymbol)
        {
            _frame = frame;
            _frameHost = frameHost;
            _studSymbol = studSymbol;
        }

        /// <summary>
        /// The brace group that the boundary needs, with a copy of the settings: one line from the bottom of the first
        /// side to the top of the second, split into a brace in each bay between two studs of the frame that stand
        /// between the sides; no braces where both sides stand at one place.
        /// </summary>
        public static BraceGroup GetNeededBraceGroup(BraceGroupBoundary boundary, TotalFrame frame, FramingHost frameHost, BraceGroupSettings settings)
        {
            var right = frameHost.Fv.LeftToRight;
            var up = frameHost.Fv.BottomToTop;
            var start = BraceGroupBoundary.PointAtHeight(boundary.Side1Line, boundary.GetBottomHeight(up), up);
            var end = BraceGroupBoundary.PointAtHeight(boundary.Side2Line, boundary.GetTopHeight(up), up);
            double from = start.DotProduct(right), to = end.DotProduct(right);
            XYZ At(double x) => start + (end - start) * ((x - from) / (to - from));

            var group = new BraceGroup { Settings = settings.CloneXML() };
            var bays = new[] { from }.Concat(GetStudPositionsBetween(frame, frameHost.Document, right, from, to)).Concat(new[] { to }).ToList();
            for (var i = 1; i < bays.Count; i++)
            {
                if (Math.Abs(bays[i] - bays[i - 1]) > Tolerance)
                    group.Items.Add(new VerticalFrameSegment(Line.CreateBound(At(bays[i - 1]), At(bays[i])), group.Items.Count, from < to ? FrameSide.Left : FrameSide.Right));
            }

            return group;
        }

        /// <summary>
        /// Where the frame's studs stand along <paramref name="leftToRight"/> strictly between the two places, in
        /// order from the first.
        /// </summary>
        public static List<double> GetStudPositionsBetween(TotalFrame frame, Document doc, XYZ leftToRight, double from, double to)
        {
            var positions = frame.GetVerticalSegmentsSortedFromStart(doc).SelectMany(x => x.GetAllBeams(doc))
                .Select(x => x.GetLocationCurveLine()).Where(x => x != null)
                .Select(x => x.GetEndPoint(0).DotProduct(leftToRight))
                .Where(x => x > Math.Min(from, to) + Tolerance && x < Math.Max(from, to) - Tolerance);
            return (from < to ? positions.OrderBy(x => x) : positions.OrderByDescending(x => x)).ToList();
        }

        /// <summary>
        /// Places the group's beams anew: in each bay the brace of the symbol from stud axis to stud axis (the studs'
        /// cuts shape its ends), and, with an additional symbol, a bridging nogging across the bay between the faces
        /// of its studs, at the middle of the brace.
        /// </summary>
        public void CreateUpdate(BraceGroup brace, FamilySymbol symbol, FamilySymbol symbolAdditional)
        {
            var doc = _frameHost.Document;
            var right = _frameHost.Fv.LeftToRight;
            foreach (var item in brace.Items)
            {
                item.RemoveAllBeams(doc);
                var line = item.ProfileCurve.GetLine();
                if (symbol == null || line == null)
                    continue;

                AddBeam(item, line, symbol);
                var half = Math.Abs(line.Direction.DotProduct(right)) * line.Length / 2 - FramingBeamUtils.GetB(_studSymbol) / 2;
                if (symbolAdditional != null && half > Tolerance)
                {
                    var middle = line.Evaluate(0.5, true);
                    AddBeam(item, Line.CreateBound(middle - right * half, middle + right * half), symbolAdditional);
                }
            }
        }

        /// <summary>
        /// The studs (not the group's own beams) at each end of a brace cut it, and each brace cuts the bridging
        /// nogging of its bay.
        /// </summary>
        public void CutBraceGroup(BraceGroup brace)
        {
            var groupBeams = brace.GetAllBeams(_frameHost.Document);
            foreach (var item in brace.Items)
            {
                var beams = item.GetAllBeams(_frameHost.Document);
                if (beams.Count == 0)
                    continue;

                var studs = MultiHostCutBeamsService.GetBemsIntersectingEnds(null, beams[0], MultiHostCutBeamsService.GetBeamsInBBox(beams[0]))
                    .Where(x => groupBeams.All(b => b.Id != x.Id));
                foreach (var stud in studs)
                    Cut(beams[0], stud);
                foreach (var nogging in beams.Skip(1))
                    Cut(nogging, beams[0]);
            }
        }

        private static void Cut(Element cut, Element cutting)
        {
            if (SolidSolidCutUtils.CanElementCutElement(cutting, cut, out _))
                SolidSolidCutUtils.AddCutBetweenSolids(cut.Document, cut, cutting);
        }

        private void AddBeam(VerticalFrameSegment item, Line line, FamilySymbol symbol)
        {
            var doc = _frameHost.Document;
            if (!symbol.IsActive)
                symbol.Activate();
            var beam = doc.Create.NewFamilyInstance(line, symbol, doc.GetElement(_frameHost.DirectFrameHost.LevelId) as Level, StructuralType.Beam);
            StudInfo.PersistOn(beam, _frameHost.UniqueId, _frame.LayerInfo?.Number.ToString() ?? string.Empty);
            item.ProfileCurve.FramingBeamsMngr.FramingBeams.Add(new FramingBeam(beam, null));
        }
    }
}
