/*
 * Works out which sort-mark configurations can be offered for an element's category and which one
 * to preselect. The injected provider supplies the category's repository. Its configurations are
 * filtered and converted to SMConfigAndLastNumberVM. The element's stored number record picks the
 * current entry, falling back to the repository's default. When no usable configuration exists, a
 * warning is shown and null returned; any exception is shown as an error and also gives null.
 */
using GarveDex.Common.ValueProviders.Interfaces;
using GarveDex.ElementExtentions;
using GarveDex.ElementUtils.PersistanceUtils;
using GarveDex.Revit.Extentions.Common.Controls.SortMarkClasses.Config;
using GarveDex.Revit.Extentions.Common.Controls.SortMarkClasses.MultiConfig;
using GarveDex.Revit.Extentions.Utilities;
using GarveDex.Revit.FramingExtensions4D.SortMark.BuisnessLogic.OneByOneMarking.Persistance;
using GarveDex.Revit.FramingExtensions4D.SortMark.BuisnessLogic.OneByOneMarking.ViewModels;
using GarveDex.Repository.Common;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace GarveDex.Revit.FramingExtensions4D.SortMark.BuisnessLogic.OneByOneMarking.Providers
{
    /// <summary>
    /// Returned to the caller: all offered configurations and the one to preselect. The preselected
    /// entry can be null when the default configuration was filtered out.
    /// </summary>
    public class SMConfigsWithLastNumberProviderResult
    {
        public List<SMConfigAndLastNumberVM> AvailabelConfigs { get; private set; }
        public SMConfigAndLastNumberVM CurrentConfig { get; private set; }

        public SMConfigsWithLastNumberProviderResult(List<SMConfigAndLastNumberVM> availabelConfigs, SMConfigAndLastNumberVM currentConfig)
        {
            this.AvailabelConfigs = availabelConfigs;
            this.CurrentConfig = currentConfig;
        }
    }

    public class SMConfigsWithLastNumberForCategoryProvider : ISMConfigsWithLastNumberProvider
    {
        private DocumentContainer _docH;
        private IValueProvider<Category, SMConfigRepository> _smConfigsRepositoryProvider;
        private IProvider<GeneralElementSchema<SMOneByOneElementNumber>> _elementNumberSchemaProvider;

        public SMConfigsWithLastNumberForCategoryProvider(DocumentContainer docH, IValueProvider<Category, SMConfigRepository> smConfigsRepositoryProvider, IProvider<GeneralElementSchema<SMOneByOneElementNumber>> elementNumberSchemaProvider)
        {
            _docH = docH;
            _smConfigsRepositoryProvider = smConfigsRepositoryProvider;
            _elementNumberSchemaProvider = elementNumberSchemaProvider;
        }

        public SMConfigsWithLastNumberProviderResult Provide(Element e)
        {
            try
            {
                var smConfigRepository = _smConfigsRepositoryProvider.Provide(e.Category);

                if (smConfigRepository.Configurations != null)
                {
                    // At least one configuration must have a parameter; otherwise control falls to
                    // the warning after this block.
                    if (smConfigRepository.Configurations.Any(x => x.Item.ConfigurationParameter != null))
                    {
                        DeserializedObjectFromFile<SMConfig> defaultConfigDown =
                            smConfigRepository.GetDefaultConfig();
                        // The default must exist and must also appear among the repository's
                        // configurations. Failing either check leads to the warning below.
                        if (defaultConfigDown != null &&
                            smConfigRepository.Configurations.Any(x =>
                                x.Item.ConfigurationGUID == defaultConfigDown.Item.ConfigurationGUID))
                        {
                            List<SMConfig> listConfigDown =
                                smConfigRepository.Configurations.Select(x => x.Item).ToList();
                            // Drops configurations with a blank GUID, the "-1" GUID, or no
                            // parameter, so only the remaining ones are offered.
                            listConfigDown.RemoveAll(x => string.IsNullOrWhiteSpace(x.ConfigurationGUID) ||
                                                          x.ConfigurationGUID == "-1" ||
                                                          x.ConfigurationParameter == null);

                            List<SMConfigAndLastNumberVM> smConfigsDown =
                                SMConfigAndLastNumberVM.Convert(_docH.Doc, listConfigDown);
                            
                            // The element's stored record may be null, for example when the
                            // element was never numbered. The conditional access below then sends
                            // selection straight to the default.
                            var numberInfo = _elementNumberSchemaProvider.Provide().GetInfo(e);
                            
                            // The configuration the element was last numbered with is preferred
                            // while it is still in the filtered list.
                            var current = !string.IsNullOrWhiteSpace(numberInfo?.ConfigurationGUID)
                                ? smConfigsDown.Find(x => x.Config.ConfigurationGUID == numberInfo.ConfigurationGUID)
                                : null;

                            // Falls back to the default. This can still yield null if the filter
                            // above removed the default, for example because its parameter was
                            // null.
                            if (current == null)
                            {
                                current = smConfigsDown.Find(x => x.Config.ConfigurationGUID == defaultConfigDown.Item.ConfigurationGUID);
                            }
                            return new SMConfigsWithLastNumberProviderResult(smConfigsDown, current);
                        }

                        // Reached when some configurations have a parameter but no valid default
                        // exists.
                        MessageBoxUtilities.ShowMessage1(
                            string.Format(Ac.Mui.Localization.GetString("messageNoAvailableConfigurationForCategory"), e.Category.Name),
                            MessageBoxIcon.Warning, modal: true);
                        return null;
                    }
                }

                // Reached when Configurations is null or none of them has a parameter. Execution
                // then continues to the final return of null.
                MessageBoxUtilities.ShowMessage1(
                    string.Format(Ac.Mui.Localization.GetString("messageNoAvailableConfigurationForCategory"), e.Category.Name),
                    MessageBoxIcon.Warning, modal: true);
            }
            catch (Exception ex)
            {
                MessageBoxUtilities.ShowMessage1(ex.Message, MessageBoxIcon.Error, modal: true);
            }

            return null;
        }
    }
}
