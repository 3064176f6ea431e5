/*
 * Crop-split options shaped for XmlSerializer. CropRegionSettings pairs the vertical and
 * horizontal ViewCropSettings that ViewCropManager chooses between; both start with paper-space
 * dimensions and splitting off. The caption strings are localized at construction and marked
 * XmlIgnore, so they are not stored.
 */
using System.Text;
using System.Xml.Serialization;
using GarveDex.Revit.FramingExtensions4D.Forms.PartConfiguration.View;

namespace GarveDex.Revit.FramingExtensions4D.Forms.SmartAssemblies.ViewCrop
{
    public class CropRegionSettings
    {
        private ViewCropSettings _verticalViewCropSettings = new ViewCropSettings { DimensionsAreInPaperspace = true };

        private ViewCropSettings _horizontalViewCropSettings = new ViewCropSettings
        { DimensionsAreInPaperspace = true };

        public ViewCropSettings VerticalViewCropSettings
        {
            get => _verticalViewCropSettings;
            set => _verticalViewCropSettings = value;
        }

        public ViewCropSettings HorizontalViewCropSettings
        {
            get => _horizontalViewCropSettings;
            set => _horizontalViewCropSettings = value;
        }
    }

    public class ViewCropSettings : UiGroupCaption
    {
        private string _maxElementSizeCaption = Ac.Mui.Localization.GetString("globalCaptionMaximalElementWidth");
        private string _splitSizeCaption = Ac.Mui.Localization.GetString("globalCaptionSplitWidth");

        public bool SplitCropRegion { get; set; }
        public bool DimensionsAreInPaperspace { get; set; }
        /// <summary>
        /// These sizes are compared against measured extents in paper units when
        /// DimensionsAreInPaperspace is true, and in model units otherwise.
        /// </summary>
        public double MaxElementSize { get; set; }
        public double SplitSize { get; set; }

        [XmlIgnore]
        public string MaxElementSizeCaption
        {
            get => _maxElementSizeCaption;
            set => _maxElementSizeCaption = value;
        }

        [XmlIgnore]
        public string SplitSizeCaption
        {
            get => _splitSizeCaption;
            set => _splitSizeCaption = value;
        }

        /// <summary>
        /// Fixed values with MaxElementSize equal to SplitSize. LeftRightPartPercentage therefore
        /// computes xmm = 0 and yields parts 0 and 1 whenever the extent exceeds 3 model units.
        /// </summary>
        public static ViewCropSettings GetTestSettings()
        {
            return new ViewCropSettings
            {
                SplitCropRegion = true,
                MaxElementSize = 3,
                SplitSize = 3,
                DimensionsAreInPaperspace = false
            };
        }
    }
}
