namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    /// <summary>
    /// The wall framing settings common to the whole frame (its side offsets among its rule parameters), as a section
    /// of the framing configuration.
    /// </summary>
    public partial class WallCommonInfo : RuleParameterTypeInfoBase
    {
        public WallCommonInfo()
        {
            GroupName = nameof(WallCommonInfo);
        }
    }
}
