using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.T;
using GarveDex.Revit.FramingExtensions4D.FramingJoins;
using GarveDex.Revit.FramingExtensions4D.FramingJoins.JoinTypes;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    /// A join where another host butts into the frame (a T join), and the connection configured to frame it.
    /// </summary>
    public class TJoinInfo
    {
        public TJoinType JoinType { get; set; }

        public RotatableConnectionBase ConnectionConfig { get; set; }

        /// <summary>The stud line at the middle of the join, which names the join (its UID).</summary>
        public VerticalFrameSegment CenterSegment { get; set; }

        /// <summary>
        /// The wall that butts into the frame at the join. The frame stores no joined host in this build, so it is
        /// none (null), and the connection is the default one.
        /// </summary>
        public Autodesk.Revit.DB.Wall GetConnectorWall(Autodesk.Revit.DB.Document doc) => null;
    }
}
