namespace GarveDex.Revit.FramingExtensions4D.Classes.Split.PlateSplitFromFrameEnds
{
    /// <summary>
    /// Whether a plate split at a join is lengthened or shortened by the width of the connected frame's layer.
    /// </summary>
    public enum LengthenShortenByConnectedLayerWidth
    {
        DoNothing,
        Lengthen,
        Shorten,
    }
}
