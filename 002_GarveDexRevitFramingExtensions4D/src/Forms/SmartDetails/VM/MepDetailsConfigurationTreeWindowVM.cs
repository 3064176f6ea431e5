/*
 * Fills the MEP smart-details tree window with tabs through the InitTabs override. It reads the
 * configuration SAS and the add, remove and can-add/can-remove delegates held by the base class,
 * and adds one tree node. An empty configuration gets a single placeholder tab. Otherwise each
 * rule gets a tab, grouped either as split rules or as side-face rules. Split configurations first
 * have a concrete category filled in for rules still on Default. Images come from a pack URI
 * folder, with a Fitting subfolder for MEP fitting categories, and only the non-empty path ends by
 * calling SettingsChanged.
 */
using System.Collections.Generic;
using System.Linq;
using GarveDex.CommonControls.UI.TreeConfiguration.Classes;
using GarveDex.CommonControls.UI.TreeConfiguration.Classes.Interfaces;
using GarveDex.CommonControls.UI.TreeConfiguration.Converters;
using GarveDex.DataAnalytics;
using GarveDex.Revit.FramingExtensions4D.Forms.SmartDetails.Converters;
using GarveDex.Revit.FramingExtensions4D.Forms.SmartDetails.Controllers;
using GarveDex.Revit.FramingExtensions4D.Forms.SmartDetails.Model;
using GarveDex.Revit.FramingExtensions4D.Forms.SmartDetails.Model.Configurations;
using GarveDex.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Controllers;
using GarveDex.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using GarveDex.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs;
using GarveDex.Wpf.Extensions.EventsHandlers.WeakAction;
using GarveDex.Wpf.Extensions.ObservableCollections;
using Autodesk.Revit.DB;

namespace GarveDex.Revit.FramingExtensions4D.Forms.SmartDetails.VM
{
    public class MepDetailsConfigurationTreeWindowVm: DetailsConfigurationTreeWindowVM
    {
        /// <summary>
        /// This is the pack URI base for tree images inside the assembly resources. It ends in a
        /// backslash so subfolder and file names can be appended directly.
        /// </summary>
        private const string MepTreeImagesPath = @"pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\Forms\SmartDetails\Resources\Images\Tree\Mep\";

        public MepDetailsConfigurationTreeWindowVm(
            SmartDetailsConfiguration sas, 
            FilterSmartDetailsTreeViewModel filterTreeViewSettings,
            WeakAction<TreeViewTabProviderWithAddRemove> addTabAction, WeakAction<TreeViewTabProviderWithAddRemove> removeTabAction, WeakFunc<bool> canAddTab, WeakFunc<bool> canRemoveTab, bool isModifyCommand) 
            : base(sas, filterTreeViewSettings, addTabAction, removeTabAction, canAddTab, canRemoveTab, isModifyCommand)
        { 
          
        }

        protected override void InitTabs()
        {
            // An empty configuration gets one node holding one PointBasedTabProvider tagged
            // "EmptyTab" and no rule data. The early return skips SettingsChanged.
            if (SAS.IsEmptyConfig)
            {
                TreeNodes.Add(new TreeViewNodeProvider("EmptyTab", new ObservableCollectionEx<ITreeViewTabProvider>()
                {
                    new PointBasedTabProvider(_addTabAction, _removeTabAction, _canAddTab, _canRemoveTab) { TAG = "EmptyTab" }

                }));

                return;
            }

            var strTreeImagesPath = MepTreeImagesPath;

            // The fitting check uses SAS.ElementCategory, while the fabrication check below uses
            // the built-in category of the configuration.
            var isMepFittingCategory = ConfigurationsGroupingByCategory.GetMepSystemsFittingsCategories().Contains(SAS.ElementCategory);

            var isFabricationParts = SmartDetailSupportedCategories.IfFabricationParts(SAS.GetBuiltInCategoryOfConfiguration());

            if (SAS.IsSplitConfiguration())
            {
                List<SelectCategory> spCategories = null;

                // The allowed-category list is computed lazily and at most once, from
                // ElementCategory with true as the second argument, and only if some rule is still
                // on Default. Such a rule takes the first allowed category. If the list is empty
                // or contains allcategories, the rule stays Default. For example, an allowed list
                // {X, Y} turns every Default rule into X.
                foreach (var rule in SAS.GetAllConfigRules())
                {
                    if (rule.DetailSettings.SelectCategory == SelectCategory.Default)
                    {
                        if (spCategories == null)
                            spCategories = DetailCategoriesConverter.AllowCategory(SAS.ElementCategory, true);

                        if (spCategories.Any() && !spCategories.Contains(SelectCategory.allcategories))
                        {
                            rule.DetailSettings.SelectCategory = spCategories.FirstOrDefault();
                        }
                    }

                }
            }





            if (isMepFittingCategory)
            {
                strTreeImagesPath = MepTreeImagesPath + @"Fitting\";
            }

            
                // treeNodes collects the tabs of the single node registered through InitTreeNode.
                // thNr is the zero-based tab index written into each rule.
                var  treeNodes = new ObservableCollectionEx<ITreeViewTabProvider>();

                var thNr = 0;

                if (SAS.IsSplitConfiguration())
                {
                    treeNodes = new ObservableCollectionEx<ITreeViewTabProvider>();

                    thNr = 0;
                    // Each split rule records its position as SelectedTabIndex, so the third rule
                    // gets 2. It is marked as a split rule and gets an index-based display name
                    // only if its name is empty. It is wrapped in a PointBasedTabProvider with the
                    // rule as Data and an abbreviated telemetry name.
                    foreach (var rule in SAS.GetSplitRules())
                    {
                        rule.SelectedTabIndex = thNr;
                        rule.IsSplitRule = true;

                        SetDisplayNameIfEmpty(rule, thNr);

                        treeNodes.Add(new PointBasedTabProvider(
                            _addTabAction, _removeTabAction, _canAddTab, _canRemoveTab
                        ) { TAG = "PointSideFacesTabNew", Data = rule, TelemetryName = rule.TelemetryName.MakeAbbreviations() });
                    

                        thNr++;
                    }

                

                // The split node uses the PointHeightRules node type and the PointBasedSplitTree
                // image, with true as the fourth argument.
                InitTreeNode(
                    treeNodes,
                    strTreeImagesPath + @"PointBasedSplitTree.png",
                    "treenodePointBasedSplitTopBottomFaces", true, SmartDetailsTreeNodeType.PointHeightRules);
                }
                else
                {
                    

                    thNr = 0;
                    // The non-split path walks all configuration rules, uses PointSideFacesTab
                    // tabs and leaves IsSplitRule untouched.
                    foreach (var rule in SAS.GetAllConfigRules())
                    {
                        rule.SelectedTabIndex = thNr;

                          SetDisplayNameIfEmpty(rule, thNr);

                        treeNodes.Add(new PointSideFacesTab(_addTabAction, _removeTabAction, _canAddTab, _canRemoveTab) { TAG = "PointSideFacesTabNew", Data = rule, TelemetryName = rule.TelemetryName.MakeAbbreviations() });


                        thNr++;
                    }


                    var addHeights = !isMepFittingCategory && !isFabricationParts;

                    addHeights = true;

                    // The side-face node is registered with the PointSideRules node type and the
                    // PointSideFacesTree image.
                    InitTreeNode(treeNodes,
                        strTreeImagesPath + @"PointSideFacesTree.png",
                        "treenodePointBasedSideFace", addHeights, SmartDetailsTreeNodeType.PointSideRules);
                }


            // This handler is called directly with a null sender and null arguments once the node
            // is in place.
            SettingsChanged(null, null);
        }
    }//end class
}//end namespace
