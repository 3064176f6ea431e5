/*
 * Defines tab providers whose images change on mouse movement: one fixes its tag, localized name
 * and image folder for the free-end sheathing connection tab, the other takes all four values from
 * its caller. Both set the image path and name before calling SetDefaultImages.
 */
using Ac.Mui;

using GarveDex.Common.UI;
using GarveDex.CommonControls.UI.TreeConfiguration.Classes;
using GarveDex.GlobalConstants;
using GarveDex.Wpf.Extensions.Converters;

using System.Text;
using System.Windows;
using System.Windows.Controls;

using CommonColors = System.Windows.Media.Brushes;

namespace GarveDex.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs
{
    /// <summary>
    /// a tab to configure the free-end connection for sheathing layers
    /// </summary>
    public class FreeEndStartTabProvider
        : MouseMoveChangeImageTabBase
    {
        public FreeEndStartTabProvider()
        {
            TAG = "PartEndConnectionSettingsTab";
            DisplayName = Classes.Utils.FramingLocalizationUtils.GetString("globalCaptionFreeEndConnectionSheathing");

            BaseImagePath = "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\PartConfiguration\\Resources\\Images\\Tabs\\EndConnection\\Free-End-Inner\\";
            BaseImageName = "EndConnectionTree_Tab3";

            // SetDefaultImages runs last because it needs BaseImagePath and BaseImageName already
            // set.
            SetDefaultImages();
        }

        public void RefreshTabImages(SheathingConfigurationVM settings)
        {
        }
    }

    public class GenericMouseMoveChangeImageTabProviderBase
        : MouseMoveChangeImageTabBase
    {
        /// <summary>
        /// All four values come from the caller, and SetDefaultImages is called only after the
        /// image path and name are assigned.
        /// </summary>
        public GenericMouseMoveChangeImageTabProviderBase(string tag, string displayName,
            string baseImagePath, string baseImageName)
        {
            this.TAG = tag;
            this.DisplayName = displayName;
            BaseImagePath = baseImagePath;
            BaseImageName = baseImageName;
            SetDefaultImages();
        }

        public bool IsModification { get; set; }
    }
}
