using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate.Common;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Model;
using GarveDex.Revit.FramingExtensions4D.Classes.Mark;
using GarveDex.Revit.FramingExtensions4D.Frame;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses
{
    public partial class TotalFrame
    {
        /// <summary>The frame's two end segments, left (0) and right (1).</summary>
        public List<EndFrameSegment> SideSegments { get; set; } = new List<EndFrameSegment>();

        /// <summary>
        /// The settings of the row of plates of the stud type (top and bottom plates, top cover, bottom pad) that
        /// the frame's configuration gives; default settings where it gives none.
        /// </summary>
        public PlateSettings GetTopPlateRotateBySlope(StudType studType)
        {
            var row = studType switch
            {
                StudType.BottomStud => DefaultFrameInfo?.BottomPlateSettings,
                StudType.TopCover => DefaultFrameInfo?.TopCoverSettings,
                StudType.BottomPad => DefaultFrameInfo?.BottomPadSettings,
                _ => DefaultFrameInfo?.TopPlateSettings,
            };
            return row ?? new PlateSettings();
        }

        /// <summary>
        /// Deletes the frame's elements from the document; the frame's parts stay stored on the host until the
        /// layer's new frame takes their place.
        /// </summary>
        public void DeleteFrameFrom(FramingHost frameHost)
        {
            FramingHost ??= frameHost;
            frameHost.Document.Delete(GetAllFrameBeams(frameHost.Document).Select(x => x.Id).ToList());
        }

        /// <summary>The end segment on the left (Left or SideLeft) or the right side.</summary>
        public EndFrameSegment GetSideSegment(FrameSide side)
        {
            var left = side == FrameSide.Left || side == FrameSide.SideLeft;
            return SideSegments?.FirstOrDefault(x => (x.Side == FrameSide.Left || x.Side == FrameSide.SideLeft) == left);
        }

        /// <summary>
        /// How far the frame's studs stay below its top profile: its offset from the host's top and, unless
        /// <paramref name="withoutPlates"/>, its top plates and cover.
        /// </summary>
        public double GetTopOffset(bool withoutPlates)
        {
            var offset = DefaultFrameInfo?.DefaultWallOffsetsInfo?.Offsets?.TopOffset ?? 0;
            return withoutPlates
                ? offset
                : offset + PlateFrameExtensionUtils.GetTop_Plate_h(this) +
                  PlateFrameExtensionUtils.GetPlateHeight(DefaultFrameInfo?.TopCoverSettings);
        }

        /// <summary>
        /// How far the frame's studs stay above its bottom profile: its offset from the host's bottom and, unless
        /// <paramref name="withoutPlates"/>, its bottom plates and pad.
        /// </summary>
        public double GetBottomOffset(bool withoutPlates)
        {
            var offset = DefaultFrameInfo?.DefaultWallOffsetsInfo?.Offsets?.BottomOffset ?? 0;
            return withoutPlates
                ? offset
                : offset + PlateFrameExtensionUtils.GetBottom_Plate_h(this) +
                  PlateFrameExtensionUtils.GetPlateHeight(DefaultFrameInfo?.BottomPadSettings);
        }

        /// <summary>
        /// Copes the frame's studs (its end studs and those of its groups, which stand between its top and bottom
        /// plates) with the top and bottom plates that run over them: each such plate cuts the stud, where it can.
        /// </summary>
        public void CopeBeamsBetweenTopAndBottom(Document doc)
        {
            var studs = GetVerticalSegmentsSortedFromStart(doc).Where(x => x.ProfileCurve?.FramingBeamsMngr?.FramingBeams != null)
                .SelectMany(x => x.ProfileCurve.FramingBeamsMngr.FramingBeams).Select(x => x.GetBeam(doc)).OfType<FamilyInstance>().ToList();
            var plates = GetTopProfileBeamsInRows(doc).Concat(GetBottomProfileBeamsInRows(doc))
                .SelectMany(x => x.Item2).SelectMany(x => x).ToList();
            MultiHostCutBeamsService.Cut(plates.Select(plate => Tuple.Create(plate, studs.Where(stud => IsOver(plate, stud)).Cast<Element>().ToList())).ToList(),
                isFindOpenings: false);
        }

        /// <summary>The stud's line starts within the plate's length along the plate.</summary>
        private static bool IsOver(FamilyInstance plate, FamilyInstance stud)
        {
            if (!(plate.Location is LocationCurve { Curve: Line line }) || !(stud.Location is LocationCurve { Curve: Curve studCurve }))
            {
                return false;
            }

            var along = (studCurve.GetEndPoint(0) - line.GetEndPoint(0)).DotProduct(line.Direction);
            return along >= 0 && along <= line.Length;
        }
    }
}
