namespace GarveDex.CommonControls.UI.MessageBoxEx
{
    /// <summary>
    /// The answers of a message box with custom buttons (the button's value).
    /// </summary>
    public enum MessageBoxResultCustom
    {
        Skip,
        SkipAndContinue,
        Cancel
    }
}
