namespace GarveDex.Global
{
    /// <summary>
    /// How sorting and marking ended: nothing to number (or cancelled), numbered, or the configuration's elements
    /// selected.
    /// </summary>
    public enum FormExitCodes
    {
        NoElements,
        Sorted,
        QrBarcodeView,
    }
}
