/*
 * Builds the smart-details tree-window view model. Before construction it gives every rule in
 * sas.Rules a fresh category-search view model tied to the configuration's built-in category, then
 * passes all arguments to the MEP-specific view model.
 */
using GarveDex.Revit.FramingExtensions4D.Forms.SmartDetails.Controllers;
using GarveDex.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Controllers;
using GarveDex.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using GarveDex.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs;

namespace GarveDex.Revit.FramingExtensions4D.Forms.SmartDetails.VM
{
    public static class DetailsConfigurationTreeWindowVMFactory
    {

        public static DetailsConfigurationTreeWindowVM Create(SmartDetailsConfiguration sas, FilterSmartDetailsTreeViewModel filterTreeViewSettings,
            GarveDex.Wpf.Extensions.EventsHandlers.WeakAction.WeakAction<GarveDex.CommonControls.UI.TreeConfiguration.Classes.TreeViewTabProviderWithAddRemove> addTabAction, GarveDex.Wpf.Extensions.EventsHandlers.WeakAction.WeakAction<GarveDex.CommonControls.UI.TreeConfiguration.Classes.TreeViewTabProviderWithAddRemove> removeTabAction, GarveDex.Wpf.Extensions.EventsHandlers.WeakAction.WeakFunc<bool> canAddTab, GarveDex.Wpf.Extensions.EventsHandlers.WeakAction.WeakFunc<bool> canRemoveTab,
            bool isModifyCommand)
        {

            // This replaces any CategoriesVm already on each rule, so the view model receives
            // rules whose category search matches the configuration's built-in category.
            sas.Rules.ForEach(r => r.ConnTypeSettings.CategoriesVm = new SearchForCategoriesViewModel(r.ConnTypeSettings,sas.GetBuiltInCategoryOfConfiguration()));

            // The declared return type is the base class, but the only concrete type produced here
            // is the MEP variant, whatever the configuration's category.
            return new MepDetailsConfigurationTreeWindowVm(sas, filterTreeViewSettings, addTabAction, removeTabAction, canAddTab, canRemoveTab, isModifyCommand);
        }

    }
}
