/*
 * Kinds of configuration; NONE, zero, is ConfigType's default; Siding and VerticalSiding count as
 * siding.
 */
namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config
{
    public enum ConfigurationType
    {
        NONE,
        Wood,
        Steel,
        WoodLog,
        WoodNailer,
        Siding,
        VerticalSiding,
        Batting,
        SecondaryFrame,
    }
}
