/*
 * Pairs an end segment with T-join info and derives one join type from them: the end segment's own
 * join type wins, a T-join alone yields T, and with both null JoinType keeps its default enum
 * value.
 */
namespace GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices
{
    using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
    using GarveDex.Revit.FramingExtensions4D.FramingJoins.JoinTypes;

    public class EndOrTSegment
    {
        public EndOrTSegment(EndFrameSegment endSegment, TJoinInfo tJoinInfo)
        {
            EndSegment = endSegment;
            TJoinInfo = tJoinInfo;
            
            if (endSegment != null)
            { 
                JoinType = endSegment.JoinType;
            }
            else
            {
                if (tJoinInfo != null)
                {
                    JoinType = WallJoinType.T;
                }
            }
        }

        public WallJoinType JoinType { get; }

        public EndFrameSegment EndSegment { get; }

        public TJoinInfo TJoinInfo { get; }
    }
}
