namespace GarveDex.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model
{
    /// <summary>
    /// A custom connection (a block of frame elements placed by its own definition) that settings and frames hold.
    /// </summary>
    public class CustomConnectionBase
    {
    }
}
