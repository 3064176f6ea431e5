namespace GarveDex.CommonControls.UI.TreeConfiguration.Classes
{
    /// <summary>
    /// How a configuration window runs: as a dialog, beside Revit, or only to validate.
    /// </summary>
    public enum CommandRunMode
    {
        Modal,
        Modeless,
        ValidationOnly,
    }
}
