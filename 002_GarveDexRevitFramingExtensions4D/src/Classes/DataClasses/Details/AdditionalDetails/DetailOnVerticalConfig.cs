using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.FaceBasedObjects;
using GarveDex.Revit.FramingExtensions4D.Forms.RP;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Details.AdditionalDetails
{
    /// <summary>
    /// The settings of the details inserted on the vertical faces of frame elements: the detail type, the side of the
    /// stud or plate and the origin point, with the dropdowns that choose them.
    /// </summary>
    public class DetailOnVerticalConfig
    {
        public string DefaultType { get; set; }
        public OffsetFromType DefaultStudSide { get; set; } = OffsetFromType.FromFrameLeft;
        public InsertLocation DefaultPlateSide { get; set; }
        public OriginPointType DefaultOriginPointType { get; set; }

        public RuleParameterExtended RP { get; set; }
        public RuleParameterExtended RpStudSide { get; set; }
        public RuleParameterExtended RpPlateSide { get; set; }
        public RuleParameterExtended RpOriginPoint { get; set; }
    }
}
