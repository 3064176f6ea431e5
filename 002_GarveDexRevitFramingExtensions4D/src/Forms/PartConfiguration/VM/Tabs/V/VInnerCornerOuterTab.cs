/*
 * Sets up the V connection tab for the inner corner with outer sheathing, with pictures taken from
 * the V Inner-Corner-Outer-Sheating folder.
 */
namespace GarveDex.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.V
{
    public class VInnerCornerOuterTab : MouseMoveChangeImageTabBase
    {
        public bool IsModification { get; set; }

        /// <summary>
        /// Default Constructor
        /// </summary>
        public VInnerCornerOuterTab() :
            base()
        {
            TAG = "PartConnectionSettingsWithSecondaryTab";
            DisplayName = Ac.Mui.Localization.GetString("globalCaptionInnerOuterSheating");
            BaseImagePath =
                "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\PartConfiguration\\Resources\\Images\\Tabs\\V\\Inner-Corner-Outer-Sheating\\";
            BaseImageName = "LConnectionTree_Tab4";
            // Called last; the default URIs combine that folder with LConnectionTree_Tab4 and the
            // _2D or _3D suffix.
            SetDefaultImages();
        }
    }
}
