/*
 * Holds the settings for one frame-end join: split or shorten, the lengthen distance, the stud
 * position and the build-in-place and linking flags. These can be written onto a Revit beam.
 * SetToElement writes an instance's values. SetDefaultValues writes a fresh instance's defaults,
 * overridden per end by any lengthen values stored on a profile segment.
 */
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;
using GarveDex.Utilities;
using Autodesk.Revit.DB;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Split.PlateSplitFromFrameEnds {
    public class FrameJoinSplitData {
        /// <summary>
        /// Defaults to Shorten, so new data counts as a shortening unless it is switched to Split.
        /// </summary>
        public SplitMode SplitType { get; set; } = SplitMode.Shorten;

        public double LengthenDistance { get; set; }

        public int SplitAtStudPossition {
            get; set;
        }

        /// <summary>
        /// Od verzie 2019 / 1.25624.2 sa ma nastavovat na true 
        /// </summary>
        public bool BuildInPlace {
            get; set;
        }

        /// <summary>
        /// Past. Od verzie 2019 / 1.25624.2 sa ma nastavovat na true 
        /// </summary>
        public bool ConnectToLinkedWall {
            get; set;
        }
        private bool _cutEndByConnectionAngle = true;
        public bool CutEndByConnectionAngle {
            get {
                return true;
            }
            set {
                _cutEndByConnectionAngle = value;
            }
        }

        public LengthenShortenByConnectedLayerWidth LengthenShortenByConnectedLayer {
            get; set;
        }

        #region CTOR

        public FrameJoinSplitData() {

        }

        #endregion

        #region INSTANCE METHODS

        /// <summary>
        /// The lengthen distance goes to the end parameter when the beam's start is the split, and
        /// to the start parameter otherwise. The build-in-place and link flags are always written
        /// first.
        /// </summary>
        public void SetToElement(Element beam, bool beamStartIsSplit) {
            try {
                BeamCreator.SetBuildInPlace(beam, BuildInPlace);
                BeamCreator.SetLinkToConnectedWall(beam, ConnectToLinkedWall);
                if(beamStartIsSplit) {
                    FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.GetBeamLenghthenEndParameterName(), LengthenDistance);
                } else {
                    FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.GetBeamLenghthenStartParameterName(), LengthenDistance);
                }
            } catch {
                throw;
            }
        }

        /// <summary>
        /// A new instance supplies false for both flags and 0 for both lengthen values. Each end
        /// keeps 0 unless the segment has a setting stored under that end's parameter name.
        /// </summary>
        public static void SetDefaultValues(Element beam, ProfileSegment segment) {
            var data = new FrameJoinSplitData();
            BeamCreator.SetBuildInPlace(beam, data.BuildInPlace);
            BeamCreator.SetLinkToConnectedWall(beam, data.ConnectToLinkedWall);

            var endLen = data.LengthenDistance;
            var startLen = data.LengthenDistance;

            if(segment != null && segment.AdditionalSettings != null) {
                if(segment.GetSetting(GLOBAL_PARAMETERS.GetBeamLenghthenStartParameterName(), out double endS)) {
                    startLen = endS;
                }
                if(segment.GetSetting(GLOBAL_PARAMETERS.GetBeamLenghthenEndParameterName(), out double startE)) {
                    endLen = startE;
                }
            }

            // Both lengthen parameters are always written, so any earlier values on the beam are
            // replaced.
            FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.GetBeamLenghthenEndParameterName(), endLen);
            FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.GetBeamLenghthenStartParameterName(), startLen);
        }

        #region DATA METHODS

        /// <summary>
        /// A stud position of 0 means no stud, so both checks require a non-zero position together
        /// with the matching mode.
        /// </summary>
        public bool HasSplitAndValidStudNumber() {
            return SplitAtStudPossition != 0 && SplitType == SplitMode.Split;
        }

        public bool HasShortenAndValidStudNumber() {
            return SplitAtStudPossition != 0 && SplitType == SplitMode.Shorten;
        }

        /// <summary>
        /// Uses DoubleUtilities.IsZero rather than an exact comparison with 0.
        /// </summary>
        public bool LengthenIsZero() {
            return DoubleUtilities.IsZero(LengthenDistance);
        }
        #endregion

        #endregion
    }
}
