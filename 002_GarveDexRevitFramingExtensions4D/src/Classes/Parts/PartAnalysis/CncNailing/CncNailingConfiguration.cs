namespace GarveDex.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.CncNailing
{
    /// <summary>
    /// The CNC nailing settings saved with a part or sheathing configuration.
    /// </summary>
    public class CncNailingConfiguration
    {
        public static CncNailingConfiguration InitNew() => new CncNailingConfiguration();
    }
}
