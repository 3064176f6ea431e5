namespace GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags
{
    /// <summary>
    /// Whether the tags of a view are placed with a leader.
    /// </summary>
    public class LeaderConfig
    {
        public bool TagWithLeader { get; set; }
    }
}
