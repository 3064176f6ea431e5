namespace GarveDex.Revit.FramingExtensions4D.Classes.Framing.Bracing
{
    /// <summary>
    /// The frame's bracing (stored with the frame under the layer's BracingManager key); its settings are the
    /// bracing settings' owner's to add.
    /// </summary>
    public class BracingManager
    {
    }
}
