namespace GarveDex.Revit.FramingExtensions4D.Classes.ShopDrawings.WorkshopAndAssembly.Managers
{
    /// <summary>
    /// What the workshop drawings configuration window ended with: its dialog result and the configuration it
    /// showed last.
    /// </summary>
    public class SMResult
    {
        public bool? ShowResult { get; set; }

        public string Last { get; set; }
    }
}
