/*
 * Holds one node of the configuration tree: its name, tag, image and visibility, and the tabs it
 * shows, taken from its providers. The short constructor starts with an empty, visible provider
 * list and no tag. The long one leaves the image unset. VerticalListViewItems changes only when
 * SetVerticalListViewItems runs, so call it again after providers change or are hidden.
 */
using System.Linq;
using System.Windows;
using GarveDex.Wpf.Extensions.ObservableCollections;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    /// <summary>
    /// A node of the framing configuration tree: its name and image, and the tabs (settings providers) that selecting
    /// it shows.
    /// </summary>
    public class NameIRuleParameterProviderExtended
    {
        public NameIRuleParameterProviderExtended(string name, string imageResourceName)
            : this(name, new ObservableCollectionEx<IRuleParameterExtendedProvider>(), null, Visibility.Visible)
        {
            ImageResourceName = imageResourceName;
        }

        public NameIRuleParameterProviderExtended(string name, ObservableCollectionEx<IRuleParameterExtendedProvider> ruleParamProvider, string tag, Visibility visibility)
        {
            Name = name;
            RuleParamProvider = ruleParamProvider;
            TAG = tag;
            Visibility = visibility;
        }

        public string Name { get; set; }

        public string TAG { get; set; }

        public string ImageResourceName { get; set; }

        public Visibility Visibility { get; set; }

        public bool IsVisible
        {
            get => Visibility == Visibility.Visible;
            // False gives Collapsed, not Hidden, so a hidden node takes no room. A Visibility set
            // to Hidden directly reads back as false.
            set => Visibility = value ? Visibility.Visible : Visibility.Collapsed;
        }

        public ObservableCollectionEx<IRuleParameterExtendedProvider> RuleParamProvider { get; set; }

        /// <summary>The tabs the node's vertical list shows: its visible providers, as SetVerticalListViewItems left them.</summary>
        public ObservableCollectionEx<IRuleParameterExtendedProvider> VerticalListViewItems { get; } = new ObservableCollectionEx<IRuleParameterExtendedProvider>();

        public void SetVerticalListViewItems()
        {
            // Clearing first keeps a repeated call from doubling the list.
            VerticalListViewItems.Clear();
            // Null providers and hidden ones are left out. RuleParamProvider itself must not be
            // null here.
            VerticalListViewItems.AddRange(RuleParamProvider.Where(x => x != null && x.IsVisible));
        }
    }
}
