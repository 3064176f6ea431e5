using Autodesk.Revit.UI;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Analysis.Frame.IdenticalHosts
{
    /// <summary>
    /// What is copied to the hosts like a framed one: all its frames, or only the frames handed over.
    /// </summary>
    public class CopyFrameOptions
    {
        public bool AllLayers { get; set; }

        public static CopyFrameOptions GetDefaultOptions(UIDocument uiDoc, bool allLayers)
        {
            return new CopyFrameOptions { AllLayers = allLayers };
        }
    }
}
