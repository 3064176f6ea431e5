using System.Linq;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.Mark;
using GarveDex.Revit.FramingExtensions4D.FramingJoins.JoinTypes;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Mark
{
    public partial class FrameMarker
    {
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
