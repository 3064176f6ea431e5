/*
 * Holds one tab's rows together with the group name, tag, visibility, stud type and caption that
 * describe it. Only replacing the whole row collection or the caption raises a change; the other
 * properties are plain auto-properties.
 */
using GarveDex.Revit.FramingExtensions4D.Classes.Mark;
using GarveDex.Revit.FramingExtensions4D.Forms.RP;
using GarveDex.Wpf.Extensions.Base;
using GarveDex.Wpf.Extensions.ObservableCollections;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings
{
    /// <summary>
    /// A tab of the framing configuration dialog: its rows (rule parameters), and its caption.
    /// </summary>
    public class RuleParameterProviderBase : BindableBase, IRuleParameterExtendedProvider
    {
        /// <summary>
        /// Starts as an empty collection, so a new tab never hands out null rows. Derived tabs can
        /// assign this field directly, which raises no change.
        /// </summary>
        protected ObservableCollectionEx<RuleParameterExtended> _ruleParameters = new ObservableCollectionEx<RuleParameterExtended>();
        private string _displayName;

        public ObservableCollectionEx<RuleParameterExtended> RuleParameters
        {
            get => _ruleParameters;
            set
            {
                _ruleParameters = value;
                OnPropertyChanged();
            }
        }

        public string GroupName { get; set; }

        public bool IsVisible { get; set; } = true;

        public string TAG { get; set; }

        public virtual string DisplayName
        {
            get => _displayName;
            set => SetProperty(ref _displayName, value);
        }

        public StudType StudsType { get; set; }
    }
}
