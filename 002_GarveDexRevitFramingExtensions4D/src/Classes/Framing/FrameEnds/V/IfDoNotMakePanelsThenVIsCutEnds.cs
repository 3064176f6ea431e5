using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.V
{
    /// <summary>
    /// The rule that the framing dialog applies last, to the configuration and to the frame: where no panels are
    /// made, the ends of a V joint are cut. The V joints' settings (their end type, offset and custom joint) hold no
    /// choice of panels or cut ends yet, so the rule has nothing to change in them.
    /// </summary>
    public class IfDoNotMakePanelsThenVIsCutEnds
    {
        public void Process(DefaultFrameInfo defaultFrameInfo)
        {
        }

        public void Process(TotalFrame frame)
        {
        }
    }
}
