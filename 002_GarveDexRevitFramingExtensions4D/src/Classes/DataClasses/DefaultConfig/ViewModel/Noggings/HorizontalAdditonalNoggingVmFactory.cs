/*
 * Builds the tab of a horizontal additional element by wrapping its settings and block in a
 * nogging block treated as a long nogging, with a horizontal additional element view model
 * attached as the block's extra part.
 */
using Autodesk.Revit.DB;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings;
using GarveDex.Revit.FramingExtensions4D.Classes.Mark;
using Prism.Events;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings
{
    /// <summary>Makes the tab of a horizontal additional element: its block, with its rows of settings as a nogging's.</summary>
    public static class HorizontalAdditonalNoggingVmFactory
    {
        public static NoggingBlockVm CreateStandard(AdditionalElementCreateData data, TotalFrame frame, TypesFilter typesFilter, bool extendEndsEnabled,
            Document doc, FormShowReason formShowReason, IEventAggregator eventAggregator)
        {
            // The configuration type is read from the frame once, then passed to both the block
            // and the inner element view model.
            var ct = frame.GetConfigurationType();
            // Instance mode is on only when the form edits an instance configuration, and the
            // element predicate given always answers false.
            return new NoggingBlockVm(data.Settings, null, data.Block, extendEndsEnabled, StudType.HorAdditionalElementStud, ct,
                formShowReason == FormShowReason.ModifyInstanceConfiguration, typesFilter, doc, TypeOfNogging.LongNogging, eventAggregator,
                KingSimpleAndCustomVm.GetNonExistingElementBelongs(), null, new HorAdditionalElementVM(data.Settings.Settings, ct, typesFilter));
        }
    }
}
