using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using GarveDex.WorkshopDrawings.Assembly.Log;

namespace GarveDex.Revit.FramingExtensions4D.Forms.FramingMissingTypes
{
    /// <summary>
    /// A report line about a type that a framing configuration names and the project does not hold:
    /// the configuration's uid, the type (as a type group, a serialized type or the original type info)
    /// and where the configuration window shows it.
    /// </summary>
    public class AssemblyErrorLogItemFraming : AssemblyErrorLogItem
    {
        public string FramingUid { get; set; }

        public CommonTypeInfoBase TypeInfo { get; set; }

        public SerializedType TypeInfo2 { get; set; }

        public CommonTypeInfoBase TypeInfo3 { get; set; }

        public string LocationOnForm { get; set; }
    }
}
