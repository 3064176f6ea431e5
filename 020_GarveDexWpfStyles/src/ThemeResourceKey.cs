namespace GarveDex.Wpf.Styles
{
    /// <summary>
    /// The names of the theme resources that code looks up through Theme.GetResource.
    /// </summary>
    public enum ThemeResourceKey
    {
        ColorWarning,
        ColorWarning3,
        ColorWarning4,
        ColorWarning5,
        TreeConfigurationBoxBackgroundColor,
        GridLineForeground04,
        GridLineForeground06,
        gridLineForeground0804,
        GreenBamLEDMargin,
    }
}
