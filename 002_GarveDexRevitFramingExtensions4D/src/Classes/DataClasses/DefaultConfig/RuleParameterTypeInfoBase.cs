using System.ComponentModel;
using System.Xml.Serialization;
using GarveDex.Revit.FramingExtensions4D.Classes.Mark;
using GarveDex.Revit.FramingExtensions4D.Forms.RP;
using GarveDex.Wpf.Extensions.ObservableCollections;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    /// <summary>
    /// A section of the framing configuration that is also a tab of the configuration tree: its type info is saved,
    /// its rule parameters (the dialog's rows) are not.
    /// </summary>
    public class RuleParameterTypeInfoBase : CommonTypeInfoBase, IRuleParameterExtendedProvider
    {
        [XmlIgnore]
        public bool IsVisible { get; set; } = true;

        [XmlIgnore]
        public string TAG { get; set; }

        [XmlIgnore]
        public string DisplayName { get; set; }

        [XmlIgnore]
        public StudType StudsType { get; set; }

        [XmlIgnore]
        public ObservableCollectionEx<RuleParameterExtended> RuleParameters { get; set; }

        /// <summary>Told when a rule parameter of this section changes.</summary>
        [XmlIgnore]
        public PropertyChangedEventHandler PropertyChangedHandler { get; set; }
    }
}
