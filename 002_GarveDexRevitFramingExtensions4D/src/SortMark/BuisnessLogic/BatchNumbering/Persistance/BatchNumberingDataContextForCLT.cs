/*
 * Tracks which stored batch-numbering configurations drive CLT element, type and member numbering,
 * and keeps that choice in an XML file. Init, GetCltTypesGUID and SaveCLTConfigsOnClose each build
 * the same path: the active location from ConfigurePathsController, then an optional subfolder
 * from the ApplicationData_SubProductH40CLT setting, then
 * BatchNumberingNumberElementsAndTypes.xml. Init reads the three GUIDs from that file into the
 * properties. CreateDefaultConfigs can instead take them from repository configurations, matched
 * by name. SaveCLTConfigsOnClose writes the current properties back to the file. The property
 * setters ignore null, so a missing value never clears an earlier one.
 */
using GarveDex.CommonControls.Services;
using GarveDex.CommonControls.UI.ItemsMapping;
using GarveDex.CommonControls.UI.RepositoriesUI.RepositoryManager.ViewModels;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;
using GarveDex.ElementExtentions;
using GarveDex.Repository.Common;
using GarveDex.Repository.Configuration.Interfaces;
using GarveDex.Utilities;
using Autodesk.Revit.DB;
using Prism.Events;
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using AppDomainUtils = GarveDex.Utilities.AppDomainUtils;
using SerializationUtils = GarveDex.Utilities.SerializationUtils;

namespace GarveDex.Revit.FramingExtensions4D.SortMark.BuisnessLogic.BatchNumbering.Persistance
{
    public class BatchNumberingDataContextForCLT : MapToItemMainViewModel<ElementsBatchNumeringConfiguration, Category,IConfiguration>, INotifyPropertyChanged
    {
        /// <summary>
        /// Path of the XML file that Init last tried to read.
        /// </summary>
        string configPath;
        private string _numberTypesGUID;//Mark TYPES numering
        private string _numberMembersGUID;//Mark MEMBERS numering
        private string _numberElementsGUID;//Mark ELEMENTS numering
        public bool NumberTypesOrElementsEnabled { get; set; }
        /// <summary>
        /// Stays false unless the constructor sees the "OAK" sub-product value.
        /// </summary>
        public bool NumberMembersEnabled { get; set; }

        public BatchNumberingDataContextForCLT(IEventAggregator eventAggregator, DocumentContainer docH, RepositoryManager<ElementsBatchNumeringConfiguration> repositoryVm, Action onLoadedAction, Func<ElementsBatchNumeringConfiguration, MapToItemsViewModel<Category, IConfiguration>> convertConfigToVM, Func<MapToItemsViewModel<Category, IConfiguration>, ElementsBatchNumeringConfiguration> collectCurrentConfigInfoFunc) : base(eventAggregator, docH, repositoryVm, onLoadedAction, convertConfigToVM, collectCurrentConfigInfoFunc)
        {
            NumberTypesOrElementsEnabled = true;//always enable this feature. Until now not a case when his feature can be disabled
            // Member numbering is switched on only when the ApplicationData_SubProductH40 setting
            // equals "OAK" exactly; otherwise the property keeps its default of false.
            if (GarveDex.Utilities.AppDomainUtils.ConfigAppDomain.GetValue("ApplicationData_SubProductH40", "") == "OAK")
            {
                NumberMembersEnabled = true;
            }
        }
       
        /// <summary>
        /// Returns true only when the file deserializes to BatchNumberingNumberElementsAndTypes;
        /// the three GUIDs are then copied in, and any GUID the file lacks keeps its current value
        /// because the setters skip null. On false, no property is changed.
        /// </summary>
        public bool Init()
        {
            var myDocPath = ConfigurePathsController.Create().GetActiveLocation();
            var toAddFolder = AppDomainUtils.ConfigAppDomain.GetValue("ApplicationData_SubProductH40CLT", "");
            // An empty subfolder setting leaves the file directly in the active location. A value
            // such as "CLT" gives <active>\CLT\BatchNumberingNumberElementsAndTypes.xml.
            if (!string.IsNullOrEmpty(toAddFolder))
            {
                myDocPath = Path.Combine(myDocPath, toAddFolder);
            }
            myDocPath = Path.Combine(myDocPath, @"BatchNumberingNumberElementsAndTypes.xml");

            configPath = myDocPath;

            var result = SerializationUtils.Serializer.DeserializeXml( typeof(BatchNumberingNumberElementsAndTypes), myDocPath,false, false) as BatchNumberingNumberElementsAndTypes;
            if (result != null)
            {
                NumberElementsGUID = result.NumberElementsGUID;
                NumberTypesGUID = result.NumberTypesGUID;
                NumberMembersGUID = result.NumberMembersGUID;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns the "P&amp;B" configuration names that CreateDefaultConfigs tries as its second
        /// choice; a value outside the three cases gives an empty string.
        /// </summary>
        public static string DescriptionOAKBatchNumeringCltTypes(BatchNumeringCltTypes batchNumeringCltTypes)
        {
            switch (batchNumeringCltTypes)
            {
                case BatchNumeringCltTypes.Elements:
                    return "P&B Elements";
                case BatchNumeringCltTypes.Types:
                    return "P&B Types";
                case BatchNumeringCltTypes.Members:
                    return "P&B Members";

            }

            return "";
        }

        /// <summary>
        /// Works like Init, but is static, reads the file again on each call and returns one GUID.
        /// It returns null when the file cannot be read or the requested field is not set.
        /// </summary>
        public static string GetCltTypesGUID(BatchNumeringCltTypes configType)
        {
            var myDocPath = ConfigurePathsController.Create().GetActiveLocation();
            var toAddFolder=  AppDomainUtils.ConfigAppDomain.GetValue("ApplicationData_SubProductH40CLT", "");
            if (!string.IsNullOrEmpty(toAddFolder))
            {
                myDocPath = Path.Combine(myDocPath, toAddFolder);
            }
            myDocPath = Path.Combine(myDocPath, @"BatchNumberingNumberElementsAndTypes.xml");
           

            var result = SerializationUtils.Serializer.DeserializeXml(typeof(BatchNumberingNumberElementsAndTypes),myDocPath, false, false) as BatchNumberingNumberElementsAndTypes;
            if (result != null)
            {
                switch (configType)
                {
                    case BatchNumeringCltTypes.Types:
                        return result.NumberTypesGUID;
                  
                    case BatchNumeringCltTypes.Elements:
                        return result.NumberElementsGUID;

                    case BatchNumeringCltTypes.Members:
                        return result.NumberMembersGUID;
                }

            }

            return null;
        }

        public void CreateDefaultConfigs()
        {
            // The first lookup matches configuration names against the enum Description texts,
            // such as "CLT Elements".
            var elementsConfig = _repositoryVm.AvailableConfigurations.FirstOrDefault(x => x.Item.ConfigurationName == BatchNumeringCltTypes.Elements.GetDescription());
            var typesConfig = _repositoryVm.AvailableConfigurations.FirstOrDefault(x => x.Item.ConfigurationName == BatchNumeringCltTypes.Types.GetDescription());
            var membersConfig = _repositoryVm.AvailableConfigurations.FirstOrDefault(x => x.Item.ConfigurationName == BatchNumeringCltTypes.Members.GetDescription());
            // The P&B names are tried only when neither the elements nor the types configuration
            // was found under the CLT names. The members lookup is repeated as well, so its
            // CLT-name match is replaced by the P&B result, which may be null.
            if (elementsConfig == null && typesConfig == null)
            {
                elementsConfig = _repositoryVm.AvailableConfigurations.FirstOrDefault(x => x.Item.ConfigurationName == DescriptionOAKBatchNumeringCltTypes(BatchNumeringCltTypes.Elements));
                typesConfig = _repositoryVm.AvailableConfigurations.FirstOrDefault(x => x.Item.ConfigurationName == DescriptionOAKBatchNumeringCltTypes(BatchNumeringCltTypes.Types));
                membersConfig = _repositoryVm.AvailableConfigurations.FirstOrDefault(x => x.Item.ConfigurationName == DescriptionOAKBatchNumeringCltTypes(BatchNumeringCltTypes.Members));
            }
            // GUIDs are assigned only when both the elements and the types configurations exist.
            // Members is optional: if it is missing, the null GUID leaves the earlier value in
            // place.
            if (elementsConfig != null && typesConfig != null)
            {
                NumberElementsGUID = elementsConfig.Item.GUID;
                NumberMembersGUID = membersConfig?.Item.GUID;
                NumberTypesGUID = typesConfig.Item.GUID;
            }

          
        }

        /// <summary>
        /// The Description texts are the configuration names that CreateDefaultConfigs looks for
        /// first, read through GetDescription.
        /// </summary>
        public enum BatchNumeringCltTypes
        {
            [System.ComponentModel.Description( "CLT Elements")]
            Elements,

            [System.ComponentModel.Description("CLT Types")]
            Types,

            [System.ComponentModel.Description("CLT Members")]
            Members,
        }

        /// <summary>
        /// Writes the three current GUIDs to the same path that Init reads. The record's GUID,
        /// ConfigurationName and IsPedefinedConfig keep their class defaults.
        /// </summary>
        public void SaveCLTConfigsOnClose()
        {
            var myDocPath = ConfigurePathsController.Create().GetActiveLocation();
            var toAddFolder = AppDomainUtils.ConfigAppDomain.GetValue("ApplicationData_SubProductH40CLT", "");
            if (!string.IsNullOrEmpty(toAddFolder))
            {
                myDocPath = Path.Combine(myDocPath, toAddFolder);
            }
            myDocPath = Path.Combine(myDocPath, @"BatchNumberingNumberElementsAndTypes.xml");
          

            var currentSetup = new BatchNumberingNumberElementsAndTypes()
            {
                NumberElementsGUID = NumberElementsGUID,
                NumberTypesGUID = NumberTypesGUID,
                NumberMembersGUID = NumberMembersGUID
            };

            SerializationUtils.Serializer.SerializeXml(currentSetup, myDocPath);
        }

        public string NumberTypesGUID
        {
            get { return _numberTypesGUID; }
            set
            {
                // Assigning null keeps the previous value, yet the change notification still
                // fires. The other two GUID setters follow the same rule.
                _numberTypesGUID = value ?? _numberTypesGUID;
                OnPropertyChanged();
            }
        }

        public string NumberMembersGUID
        {
            get { return _numberMembersGUID; }
            set
            {
                _numberMembersGUID = value ?? _numberMembersGUID;
                OnPropertyChanged();
            }
        }
        public string NumberElementsGUID
        {
            get { return _numberElementsGUID; }
            set
            {
                _numberElementsGUID = value ?? _numberElementsGUID;
                OnPropertyChanged();
            }
        }
    }
}
