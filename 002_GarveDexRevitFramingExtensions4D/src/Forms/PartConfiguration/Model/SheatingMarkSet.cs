/*
 * Pairs inner and outer sheathing mark settings and gives each of the four layers a localized
 * caption and a short image key, using the same captions as the layout set but without profile
 * names or attachment groups.
 */
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;
using System.Xml.Serialization;

namespace GarveDex.Revit.FramingExtensions4D.Forms.PartConfiguration.Model
{
    public class SheatingMarkSet
    {
        private SheathingMarkSideSettings _innerSheathing = new SheathingMarkSideSettings();
        private SheathingMarkSideSettings _outerSheathing = new SheathingMarkSideSettings();

        public SheathingMarkSideSettings InnerSheathing { get => _innerSheathing; set => _innerSheathing = value; }

        public SheathingMarkSideSettings OuterSheathing { get => _outerSheathing; set => _outerSheathing = value; }

        /// <summary>
        /// Needs both sides and all their layers to be non-null; it overwrites captions and images
        /// on each call, so the outer second layer, for example, always ends up with image key O2.
        /// </summary>
        public void InitDisplayAttributes()
        {
            InnerSheathing.FirstLayer.DisplayName = FramingLocalizationUtils.GetString("globalCaptionFirstInnerLayer");
            InnerSheathing.SecondLayer.DisplayName = FramingLocalizationUtils.GetString("globalCaptionSecondInnerLayer");

            InnerSheathing.FirstLayer.DisplayImage = "I1";
            InnerSheathing.SecondLayer.DisplayImage = "I2";


            OuterSheathing.FirstLayer.DisplayName = FramingLocalizationUtils.GetString("globalCaptionFirstOuterLayer");
            OuterSheathing.SecondLayer.DisplayName = FramingLocalizationUtils.GetString("globalCaptionSecondOuterLayer");

            OuterSheathing.FirstLayer.DisplayImage = "O1";
            OuterSheathing.SecondLayer.DisplayImage = "O2";
        }
    }
}
