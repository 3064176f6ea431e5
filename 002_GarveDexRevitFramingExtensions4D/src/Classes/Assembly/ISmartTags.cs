namespace GarveDex.Revit.FramingExtensions4D.Classes.Assembly
{
    /// <summary>
    /// The tagging of an assembly's views (smart tags), handed on to the view dimensioning and tagging; none
    /// (null) leaves the views untagged.
    /// </summary>
    public interface ISmartTags
    {
    }
}
