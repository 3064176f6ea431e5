namespace GarveDex.CommonControls.UI.TreeConfiguration.Classes
{
    /// <summary>
    /// The state a tab header shows by its colour.
    /// </summary>
    public enum CustomTabControlHeaderColor
    {
        Default,
        Standard,
        Normal,
        DefaultBackgroundColor,
        HighlightedHeaderBackground,
        GreenHighLightedFontSemiBold,
        AssociatedOrEspecial,
        MainBeam,
        Empty,
        Ready,
        Set,
        NewItem,
        White,
        Green,
        Blue,
        Orange,
        DarkGray,
        GreenBorder,
        RedBorder,
    }
}
