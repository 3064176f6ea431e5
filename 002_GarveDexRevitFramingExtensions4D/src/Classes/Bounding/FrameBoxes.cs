using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Bounding
{
    /// <summary>
    /// The boxes of a frame's openings that the framing keeps out of, from the opening elements in the document.
    /// </summary>
    public static class FrameBoxes
    {
        /// <summary>
        /// The box of each opening of the frame (also of each opening framed in a join), grown by the opening's
        /// offsets: its top and bottom offsets up and down, its left and right offsets along the host, left to right.
        /// Openings whose element the document no longer holds give none.
        /// </summary>
        public static List<BoundingBoxXYZ> GetRealOpeningBoxes(WallFramingManager frameManager)
        {
            return GetOpenings(frameManager).Select(x => GetBox(frameManager, x)).Where(x => x != null).ToList();
        }

        /// <summary>
        /// The real opening boxes (<see cref="GetRealOpeningBoxes"/>): the bounds that the framing keeps out of.
        /// </summary>
        public static List<BoundingBoxXYZ> GetRealOpeningBoxesAndSetProtectionBounds(WallFramingManager frameManager)
        {
            return GetRealOpeningBoxes(frameManager);
        }

        /// <summary>
        /// The real opening boxes stretched over the height of the frame's host, as the studs and joins between
        /// the openings see them.
        /// </summary>
        public static List<BoundingBoxXYZ> GetOpeningBoxes(WallFramingManager frameManager, List<BoundingBoxXYZ> realOpeningBoxes)
        {
            var hostBox = frameManager.FrameHost?.DirectFrameHost?.get_BoundingBox(null);
            if (hostBox == null)
                return realOpeningBoxes.ToList();
            return realOpeningBoxes.Select(x => new BoundingBoxXYZ
            {
                Min = new XYZ(x.Min.X, x.Min.Y, System.Math.Min(x.Min.Z, hostBox.Min.Z)),
                Max = new XYZ(x.Max.X, x.Max.Y, System.Math.Max(x.Max.Z, hostBox.Max.Z))
            }).ToList();
        }

        /// <summary>
        /// One box a frame opening at its real height; an opening framed in a join gives one box around all the
        /// openings of the join, copied from theirs (<paramref name="hasCopiedBox"/> tells whether any was).
        /// </summary>
        public static List<BoundingBoxXYZ> GetOpeningBoxesRealHeight(WallFramingManager frameManager, out bool hasCopiedBox)
        {
            hasCopiedBox = false;
            var result = new List<BoundingBoxXYZ>();
            foreach (var opening in frameManager.Frame?.FrameOpenings?.Where(x => x != null) ?? Enumerable.Empty<FrameOpening>())
            {
                var boxes = (opening.IsJoinedOpening() ? opening.JoinedOpening.OpeningsInJoin : new List<FrameOpening> { opening })
                    .Select(x => GetBox(frameManager, x)).Where(x => x != null).ToList();
                if (boxes.Count == 0)
                    continue;
                hasCopiedBox |= opening.IsJoinedOpening();
                result.Add(new BoundingBoxXYZ
                {
                    Min = new XYZ(boxes.Min(x => x.Min.X), boxes.Min(x => x.Min.Y), boxes.Min(x => x.Min.Z)),
                    Max = new XYZ(boxes.Max(x => x.Max.X), boxes.Max(x => x.Max.Y), boxes.Max(x => x.Max.Z))
                });
            }

            return result;
        }

        private static IEnumerable<FrameOpening> GetOpenings(WallFramingManager frameManager)
        {
            return (frameManager.Frame?.FrameOpenings ?? new List<FrameOpening>()).Where(x => x != null)
                .SelectMany(x => x.IsJoinedOpening() ? x.JoinedOpening.OpeningsInJoin.Where(y => y != null) : new[] { x });
        }

        private static BoundingBoxXYZ GetBox(WallFramingManager frameManager, FrameOpening opening)
        {
            var uid = opening.OpeningInfo?.OpeningUID;
            var box = string.IsNullOrEmpty(uid) ? null : frameManager.FrameHost?.Document?.GetElement(uid)?.get_BoundingBox(null);
            if (box == null)
                return null;
            var offsets = opening.OpeningInfo.OffsetInfo ?? new OpeningOffsets();
            var leftToRight = frameManager.FrameHost.Fv?.LeftToRight ?? XYZ.BasisX;
            var points = new[] { box.Min, box.Max }.SelectMany(x => new[] { x, x - leftToRight * offsets.LeftOffset, x + leftToRight * offsets.RightOffset }).ToList();
            return new BoundingBoxXYZ
            {
                Min = new XYZ(points.Min(x => x.X), points.Min(x => x.Y), box.Min.Z - offsets.BottomOffset),
                Max = new XYZ(points.Max(x => x.X), points.Max(x => x.Y), box.Max.Z + offsets.TopOffset)
            };
        }
    }
}
