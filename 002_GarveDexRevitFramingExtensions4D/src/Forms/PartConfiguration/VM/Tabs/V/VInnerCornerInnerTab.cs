/*
 * Sets up the V connection tab for the inner corner with inner sheathing, with pictures taken from
 * the V Inner-Corner-Inner-Sheating folder.
 */
namespace GarveDex.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.V
{
    public class VInnerCornerInnerTab : MouseMoveChangeImageTabBase
    {
        public bool IsModification { get; set; }

        /// <summary>
        /// Default Constructor
        /// </summary>
        public VInnerCornerInnerTab() :
            base()
        {
            TAG = "PartConnectionSettingsWithSecondaryTab";
            DisplayName = Ac.Mui.Localization.GetString("globalCaptionInnerInnerSheating");
            BaseImagePath =
                "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\PartConfiguration\\Resources\\Images\\Tabs\\V\\Inner-Corner-Inner-Sheating\\";
            BaseImageName = "LConnectionTree_Tab2";
            // Called last; the default URIs combine that folder with LConnectionTree_Tab2 and the
            // _2D or _3D suffix.
            SetDefaultImages();
        }
    }
}
