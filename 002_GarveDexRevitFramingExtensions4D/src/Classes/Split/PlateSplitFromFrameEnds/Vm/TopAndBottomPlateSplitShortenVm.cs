namespace GarveDex.Revit.FramingExtensions4D.Classes.Split.PlateSplitFromFrameEnds.Vm
{
    /// <summary>
    /// The view model of a plate split/shorten settings row: PropertyDataTemplateSelector gives a
    /// parameter holding one the PlateSplitShortenSettingsTemplate. No configuration makes one yet.
    /// </summary>
    public class TopAndBottomPlateSplitShortenVm
    {
    }
}
