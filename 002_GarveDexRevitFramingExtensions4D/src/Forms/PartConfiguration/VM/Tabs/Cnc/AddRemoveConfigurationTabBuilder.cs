/*
 * Builds a TreeViewTabProviderWithAddRemove through chained setters. InitNew starts an empty
 * builder, and each Set call stores one value and returns the same builder. Build copies the
 * stored values into a fresh provider: the add and remove actions go to its constructor, and the
 * other values go through property setters.
 */
using GarveDex.CommonControls.UI.TreeConfiguration.Classes;
using GarveDex.Wpf.Extensions.EventsHandlers.WeakAction;

namespace GarveDex.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.Cnc
{
    public class AddRemoveConfigurationTabBuilder
    {
        string _tagName;
        string _displayName;
        /// <summary>
        /// Default inner picture, so a built provider has a tab image even when SetTabInnerImage is
        /// never called. Values not set through the chain reach the provider as null or false.
        /// </summary>
        string _tabInnerImage = "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\PartConfiguration\\Resources\\Images\\Tabs\\CNC\\SidingNailing_Tab_2D.png";
        bool _tabOutterImageVisible;
        string _groupBoxDisplayName;
        WeakAction<TreeViewTabProviderWithAddRemove> _addTabAction;
        WeakAction<TreeViewTabProviderWithAddRemove> _removeTabAction;
        object _dataContext;

        public static AddRemoveConfigurationTabBuilder InitNew()
        {
            return new AddRemoveConfigurationTabBuilder();
        }

        public AddRemoveConfigurationTabBuilder SetTagName(string tagName)
        {
            _tagName = tagName;
            return this;
        }

        public AddRemoveConfigurationTabBuilder SetDisplayName(string displayName)
        {
            _displayName = displayName;
            return this;
        }

        public AddRemoveConfigurationTabBuilder SetTabInnerImage(string tabInnerImage)
        {
            _tabInnerImage = tabInnerImage;
            return this;
        }

        /// <summary>
        /// Build passes this action, together with the remove action, to the provider's
        /// constructor.
        /// </summary>
        public AddRemoveConfigurationTabBuilder SetAddTabAction(WeakAction<TreeViewTabProviderWithAddRemove> action)
        {
            _addTabAction = action;
            return this;
        }

        public AddRemoveConfigurationTabBuilder SetRemoveTabAction(WeakAction<TreeViewTabProviderWithAddRemove> action)
        {
            _removeTabAction = action;
            return this;
        }

        public AddRemoveConfigurationTabBuilder SetDataContext(object dataContext)
        {
            _dataContext = dataContext;
            return this;
        }

        /// <summary>
        /// Can be called repeatedly. Each call makes a new provider from the builder's current
        /// values, so later Set calls affect only providers built after them.
        /// </summary>
        public TreeViewTabProviderWithAddRemove Build()
        {
            var addTabAndRemoveTabProvider = new TreeViewTabProviderWithAddRemove(_addTabAction, _removeTabAction)
            {
                TAG = _tagName,
                DisplayName = _displayName,
                TabInnerImage = _tabInnerImage,
                TabOutterImageVisible = _tabOutterImageVisible,
                GroupBoxDisplayName = _groupBoxDisplayName,
                Data = _dataContext
            };

            return addTabAndRemoveTabProvider;
        }
    }
}
