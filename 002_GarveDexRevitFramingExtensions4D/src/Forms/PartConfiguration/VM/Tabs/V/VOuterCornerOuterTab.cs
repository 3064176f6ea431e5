/*
 * Sets up the V connection tab for the outer corner with outer sheathing, with pictures taken from
 * the V Outer-Corner-Outer-Sheating folder.
 */
namespace GarveDex.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.V
{
    public class VOuterCornerOuterTab : MouseMoveChangeImageTabBase
    {
        public bool IsModification { get; set; }

        /// <summary>
        /// Default Constructor
        /// </summary>
        public VOuterCornerOuterTab() :
            base()
        {
            TAG = "PartConnectionSettingsWithSecondaryTab";
            DisplayName = Ac.Mui.Localization.GetString("globalCaptionOuterOutterSheating");
            BaseImagePath =
                "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\PartConfiguration\\Resources\\Images\\Tabs\\V\\Outer-Corner-Outer-Sheating\\";
            BaseImageName = "LConnectionTree_Tab3";
            // Called last; the default URIs combine that folder with LConnectionTree_Tab3 and the
            // _2D or _3D suffix.
            SetDefaultImages();
        }
    }
}
