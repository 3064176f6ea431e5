using GarveDex.Revit.FramingExtensions4D.Classes.Utils;
using GarveDex.Revit.FramingExtensions4D.Forms.PartConfiguration.View;

namespace GarveDex.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.SheetingDimensions
{
    /// <summary>
    /// The sheet dimensions group of a part (paneling) or sheathing configuration.
    /// </summary>
    public class SheatingDimensions : UiGroupCaption
    {
        public void InitDisplayAttributes(bool isPartConfiguration)
        {
            DisplayName = FramingLocalizationUtils.GetString("globalCaptionSheatingDimensions");
            DisplayImage = isPartConfiguration ? "I1" : "O1";
        }
    }
}
