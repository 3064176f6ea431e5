using System.Collections.ObjectModel;
using GarveDex.Revit.Extentions.Common.Serializations.RuleParameters;
using GarveDex.Revit.FramingExtensions4D.Classes.Mark;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel
{
    /// <summary>
    /// The group of the configuration dialog that shows the mark definitions of the elements: its row
    /// "MarksParameter" is shown by the dialog's mark definitions template.
    /// </summary>
    public class MarksVm : IRuleParameterExtendedProvider
    {
        public ObservableCollection<RuleParameter> RuleParameters { get; set; }

        public string GroupName { get; set; }

        public bool IsVisible { get; set; }

        public string TAG { get; set; }

        public string DisplayName { get; set; }

        public StudType StudsType { get; set; }
    }
}
