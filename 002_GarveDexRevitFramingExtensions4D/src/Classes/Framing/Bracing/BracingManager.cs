namespace GarveDex.Revit.FramingExtensions4D.Classes.Framing.Bracing
{
    /// <summary>
    /// The frame's bracing (stored with the frame under the layer's BracingManager key): the settings of its bracing
    /// and of its corner bracing.
    /// </summary>
    public class BracingManager
    {
        public BracingInfo BracingSettings { get; set; }

        public BracingInfo CornerBracingSettings { get; set; }
    }
}
