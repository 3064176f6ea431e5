namespace GarveDex.ElementExtentions.StorageClasses.CNC.DataClasses;
/// <summary>
/// A class intended to override the codes while geting the code for the paramter.
/// </summary>
public class CncCommandOverride
{
    #region PUBLIC_PROPERTIES
    /// <summary>
    /// Comand which will be overriden
    /// </summary>
    public string? FromCommand { get; set; }
    /// <summary>
    /// Command for which it will be replaced.
    /// </summary>
    public string? ToCommand { get; set; }
    #endregion
}
