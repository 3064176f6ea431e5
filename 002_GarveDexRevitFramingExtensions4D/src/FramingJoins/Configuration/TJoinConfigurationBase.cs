using GarveDex.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
namespace GarveDex.Revit.FramingExtensions4D.FramingJoins.Configuration
{
    /// <summary>
    /// What a join's end type asks of its configuration: whether a block (a custom connection) builds the end.
    /// </summary>
    public class TJoinConfigurationBase
    {
        public bool IsBlocking { get; set; }

        public bool IsVJoin { get; set; }

        public static TJoinConfigurationBase IsBlockingAndDistance(FrameEndType endType)
            => new TJoinConfigurationBase { IsBlocking = endType == FrameEndType._CustomJoin };

        public static TJoinConfigurationBase IsBlockingAndDistance(TJoinType joinType)
            => new TJoinConfigurationBase { IsBlocking = joinType == TJoinType._CustomJoin };
    }
}
