namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Profile
{
    /// <summary>A node of the frame's top or bottom profile, where two of its segments meet.</summary>
    public class ProfileNode
    {
        public string UID { get; set; }
    }
}
