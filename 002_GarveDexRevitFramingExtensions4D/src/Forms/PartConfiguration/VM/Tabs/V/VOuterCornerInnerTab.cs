/*
 * Sets up the V connection tab for the outer corner with inner sheathing, with pictures taken from
 * the V Outer-Corner-Inner-Sheating folder.
 */
namespace GarveDex.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.V
{
    public class VOuterCornerInnerTab : MouseMoveChangeImageTabBase
    {
        public bool IsModification { get; set; }

        /// <summary>
        /// Default Constructor
        /// </summary>
        public VOuterCornerInnerTab() :
            base()
        {
            TAG = "PartConnectionSettingsWithSecondaryTab";
            DisplayName = Ac.Mui.Localization.GetString("globalCaptionOuterInnerSheating");
            BaseImagePath =
                "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\PartConfiguration\\Resources\\Images\\Tabs\\V\\Outer-Corner-Inner-Sheating\\";
            BaseImageName = "LConnectionTree_Tab1";
            // Called last; the default URIs combine that folder with LConnectionTree_Tab1 and the
            // _2D or _3D suffix.
            SetDefaultImages();
        }
    }
}
