using System;
using Autodesk.Revit.DB;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;
using GarveDex.Revit.FramingExtensions4D.Forms.RP;
using GarveDex.Wpf.Extensions.EventsHandlers.WeakAction;
using GarveDex.Wpf.Extensions.ObservableCollections;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Split.StudSplit.ViewModel
{
    /// <summary>
    /// The tab of the settings of a split of studs: the gap between the parts, taken into the settings as it is typed;
    /// the dialog can be confirmed only while the gap is a length that is not negative.
    /// </summary>
    public class SplitStudSettingsVm : RuleParameterProviderBase
    {
        private const string GapRule = "SplitStudGap";

        private readonly StudSplitSettings _settings;
        private readonly Action<bool> _enableConfirm;

        public SplitStudSettingsVm(StudSplitSettings settings, string tabCaption, Action<bool> enableConfirm)
        {
            _settings = settings;
            _enableConfirm = enableConfirm;
            GroupName = "SplitStud";
            DisplayName = tabCaption;
        }

        public void CreateRuleParameters(Document doc, FormShowReason formShowReason)
        {
            var gap = RuleParameterExtended.CreateDoubleLengthParameter(GapRule,
                FramingLocalizationUtils.GetString("globalCaptionSplitStudGap", "Split Stud Gap"), _settings.Gap, doc);
            gap.ValidationCallback = new WeakFunc<Document, RuleParameterExtended, string>(Validator.ValidateDoubleValuePossitive, false);
            gap.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName != nameof(RuleParameterExtended.ValueString))
                    return;
                var valid = string.IsNullOrEmpty(gap[e.PropertyName]);
                if (valid)
                    _settings.Gap = gap.GetLenghtValueDoubleFromDoubleOfFractional(doc, _settings.Gap);
                _enableConfirm(valid);
            };
            RuleParameters = new ObservableCollectionEx<RuleParameterExtended> { gap };
        }
    }
}
