namespace GarveDex.Revit.FramingExtensions4D.Classes.CNC.ExportConfig;

/// <summary>
/// The advanced CNC export settings that the nailing, naming and marking tabs refresh their images from.
/// </summary>
public class AdvancedConfigVM
{
}
