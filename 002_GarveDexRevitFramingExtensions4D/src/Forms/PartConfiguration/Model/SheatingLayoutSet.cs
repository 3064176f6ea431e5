/*
 * Pairs inner and outer sheathing layout settings, each with two layers, and fills in their
 * user-facing captions, profile captions and image keys. InitDisplayAttributes reaches the four
 * layers through the side properties, so both sides and all their layers must be non-null when it
 * runs. Captions come from localized resource keys, and each layer gets a short image key that its
 * attachment groups share.
 */
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;
using System.Xml.Serialization;

namespace GarveDex.Revit.FramingExtensions4D.Forms.PartConfiguration.Model
{
    public class SheatingLayoutSet
    {
        private SheathingLayoutSideSettings _innerSheathing = new SheathingLayoutSideSettings();
        private SheathingLayoutSideSettings _outerSheathing = new SheathingLayoutSideSettings();

        public SheathingLayoutSideSettings InnerSheathing { get => _innerSheathing; set => _innerSheathing = value; }

        public SheathingLayoutSideSettings OuterSheathing { get => _outerSheathing; set => _outerSheathing = value; }

        /// <summary>
        /// Sets every caption and image on each call, overwriting earlier values, so calling it
        /// again after a side or layer has been replaced restores the display data.
        /// </summary>
        public void InitDisplayAttributes()
        {
            InnerSheathing.FirstLayer.DisplayName = FramingLocalizationUtils.GetString("globalCaptionFirstInnerLayer");
            InnerSheathing.SecondLayer.DisplayName = FramingLocalizationUtils.GetString("globalCaptionSecondInnerLayer");

            InnerSheathing.FirstLayer.ProfileDisplayName = FramingLocalizationUtils.GetString("globalCaptionFirstInnerProfile");
            InnerSheathing.SecondLayer.ProfileDisplayName = FramingLocalizationUtils.GetString("globalCaptionSecondInnerProfile");

            InnerSheathing.FirstLayer.DisplayImage = "I1";
            InnerSheathing.SecondLayer.DisplayImage = "I2";

            // The chained assignment copies the layer's image key to both attachment sub-groups,
            // so the inner first layer and its two attachment groups all show I1.
            InnerSheathing.FirstLayer.AttachFreelyUiGroup.DisplayImage = InnerSheathing.FirstLayer.AttachToStudsUiGroup.DisplayImage = InnerSheathing.FirstLayer.DisplayImage;
            InnerSheathing.SecondLayer.AttachFreelyUiGroup.DisplayImage = InnerSheathing.SecondLayer.AttachToStudsUiGroup.DisplayImage = InnerSheathing.SecondLayer.DisplayImage;


            // The outer layers repeat the inner pattern with their own resource keys and the O1
            // and O2 image keys.
            OuterSheathing.FirstLayer.DisplayName = FramingLocalizationUtils.GetString("globalCaptionFirstOuterLayer");
            OuterSheathing.SecondLayer.DisplayName = FramingLocalizationUtils.GetString("globalCaptionSecondOuterLayer");

            OuterSheathing.FirstLayer.ProfileDisplayName = FramingLocalizationUtils.GetString("globalCaptionFirstOuterProfile");
            OuterSheathing.SecondLayer.ProfileDisplayName = FramingLocalizationUtils.GetString("globalCaptionSecondOuterProfile");

            OuterSheathing.FirstLayer.DisplayImage = "O1";
            OuterSheathing.SecondLayer.DisplayImage = "O2";

            OuterSheathing.FirstLayer.AttachFreelyUiGroup.DisplayImage = OuterSheathing.FirstLayer.AttachToStudsUiGroup.DisplayImage = OuterSheathing.FirstLayer.DisplayImage;
            OuterSheathing.SecondLayer.AttachFreelyUiGroup.DisplayImage = OuterSheathing.SecondLayer.AttachToStudsUiGroup.DisplayImage = OuterSheathing.SecondLayer.DisplayImage;
        }
    }
}
