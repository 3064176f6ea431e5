/*
 * Holds the lengths and the starting end that plate auto-splitting uses. The tool-settings
 * constructor fills the maximum timber length, its lengthening and the minimal last-piece length.
 * SplitFromEndPoint stays 0 until a caller sets it for each row.
 */
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Split.PlateSplit {
    public class AutoSplitSettings {
        public double SplitLength {
            get; set;
        }

        public double SplitLengthening {
            get; set;
        }

        public int SplitFromEndPoint {
            get; set;
        }

        public bool SplitAtStud {
            get; set;
        } = true;

        public double MinimalTimberLength {
            get; set;
        }

        /// <summary>
        /// This is the length left once the lengthening is subtracted. For example, 6.0 - 0.2 gives
        /// 5.8.
        /// </summary>
        public double SplitEffectiveLength => SplitLength - SplitLengthening;

        #region CTOR

        public AutoSplitSettings() {
        }

        public AutoSplitSettings(ToolSettings toolSettings, bool isTopCoverBottomPad = false) {
            SplitLength = toolSettings.MaximumLegthOfTimber.Value;
            SplitLengthening = toolSettings.MaximumLegthOfTimberSplitLenthen.Value;

            MinimalTimberLength = toolSettings.MinimumLegthOfTimberSplit;

            // Top covers and bottom pads replace only the maximum length. The lengthening and the
            // minimal length still come from the shared tool settings.
            if(isTopCoverBottomPad) {
                SplitLength = toolSettings.MaximumLengthOfTimberForTopCoverBottomPad.Value;
            }
        }
        #endregion
    }
}
