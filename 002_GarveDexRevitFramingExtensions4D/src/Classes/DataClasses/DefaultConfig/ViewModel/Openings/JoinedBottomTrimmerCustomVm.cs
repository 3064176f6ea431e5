/*
 * Builds the tab for the bottom trimmers under two joined openings on the custom join base,
 * passing the caller's block, stud type, extend ends, instance mode and window-to-window flag, and
 * giving it the localized bottom trimmer caption.
 */
using Autodesk.Revit.DB;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.JoinedOpening;
using GarveDex.Revit.FramingExtensions4D.Classes.Mark;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;
using Prism.Events;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings
{
    /// <summary>
    /// The tab of the block of bottom trimmers under two joined openings.
    /// </summary>
    public class JoinedBottomTrimmerCustomVm : CustomJoinVmBase
    {
        /// <summary>
        /// The element predicate always answers false and the opening type is always standard.
        /// </summary>
        public JoinedBottomTrimmerCustomVm(JoinedBottomTrimmer bottomTrimmer, bool extendEndsEnabled, StudType studType,
            bool isInstanceConfiguration, TypesFilter typesFilter, Document doc, IEventAggregator eventAggregator, bool isWindowToWindow)
            : base(bottomTrimmer, extendEndsEnabled, studType, isInstanceConfiguration, typesFilter, doc, false, eventAggregator,
                KingSimpleAndCustomVm.GetNonExistingElementBelongs(), FrameOpeningType.StandardOpening, default, isWindowToWindow)
        {
            DisplayName = FramingLocalizationUtils.GetString("globalCaptionBottomTrimmer");
        }
    }
}
