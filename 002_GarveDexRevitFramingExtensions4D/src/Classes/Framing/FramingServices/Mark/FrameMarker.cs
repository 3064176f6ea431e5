using System.Linq;
using Autodesk.Revit.DB;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.Mark;
using GarveDex.Revit.FramingExtensions4D.Frame.Layers;
using GarveDex.Revit.FramingExtensions4D.FramingJoins.JoinTypes;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Mark
{
    /// <summary>
    /// Writes the mark parameters on a frame's members: the row that the frame's configuration type gives each
    /// member's stud type, with the frame's layer.
    /// </summary>
    public class FrameMarker
    {
        private readonly MarkConfig _markConfig;
        private readonly Document _doc;

        private FrameMarker(MarkConfig markConfig, Document doc)
        {
            _markConfig = markConfig;
            _doc = doc;
        }

        public static FrameMarker GetFrameMarker(TotalFrame frame, FramingHost frameHost)
        {
            var markConfig = MarkConfig.GetConfig(frame.GetConfigurationType());
            markConfig.FrameLinkInfoLayerType = frame.LayerInfo?.MainLayer?.FramingLayerType ?? FrameLayerType.Frame;
            return new FrameMarker(markConfig, frameHost.Document);
        }

        /// <summary>The beams of the frame's brace groups are marked as bracing studs.</summary>
        public void SetBraceGroupsMarks(TotalFrame frame)
        {
            var marks = _markConfig.GetMarkParameters(StudType.BracingStud);
            foreach (var beam in frame.BracingGroupManager.Groups.SelectMany(x => x.GetAllBeams(_doc)))
                marks.Apply(beam);
        }

        /// <summary>The beams of the frame's end segments are marked as the ends of their join (L or free end).</summary>
        public void SetFrameSideSegmentsMarks(TotalFrame frame)
        {
            foreach (var side in frame.SideSegments.Where(x => x != null))
            {
                var marks = _markConfig.GetMarkParameters(side.JoinType.IsLJoin() ? StudType.WallEndLEnd : StudType.WallEndFEnd);
                foreach (var beam in side.GetAllBeams(_doc))
                    marks.Apply(beam);
            }
        }

        /// <summary>The beams at the middle of the frame's T joins are marked as T join studs.</summary>
        public void SetTJoinsMarks(TotalFrame frame)
        {
            var marks = _markConfig.GetMarkParameters(StudType.TJoinStud);
            foreach (var beam in (frame.TJoinsManger?.TJoins ?? Enumerable.Empty<TJoinInfo>()).Where(x => x?.CenterSegment != null)
                         .SelectMany(x => x.CenterSegment.GetAllBeams(_doc)))
                marks.Apply(beam);
        }
    }
}
