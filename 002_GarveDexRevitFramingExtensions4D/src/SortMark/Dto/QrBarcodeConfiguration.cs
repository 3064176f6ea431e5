/*
 * Defines the QR/barcode configuration record read as XML from a per-category folder, along with
 * helpers that load those files and build a repository manager over them. GetAllConfigurations and
 * ConstructRepositoryManager both get the folder through GetActiveConfigurationsLocation, which
 * calls the static location delegate, so that delegate must be assigned first. The manager gets a
 * placeholder entry from DefaultSBSortMarkConfigurationConfigFactory and a filter chosen by
 * ConstructLoadedConfigsFilter. That filter decides whether loaded configs are reduced to those
 * with a mark parameter and whether the placeholder is put first. The image size getters repair
 * missing or non-positive sizes when they are read.
 */
using GarveDex.Common.DTO;
using GarveDex.Common.ValueProviders.Interfaces;
using GarveDex.CommonControls.Filtering.Implementations.Persistance;
using GarveDex.CommonControls.UI.RepositoriesUI.RepositoryManager.Services;
using GarveDex.CommonControls.UI.RepositoriesUI.RepositoryManager.ViewModels;
using GarveDex.Repository.Common;
using GarveDex.Repository.Configuration;
using GarveDex.Repository.Configuration.Interfaces;
using GarveDex.Repository.Data.Factory.Implemantations;
using GarveDex.Repository.Data.Factory.Interfaces;
using GarveDex.Repository.Data.Xml.Interfaces;
using GarveDex.Repository.Repositories.Implementations;
using GarveDex.Repository.Repositories.Interfaces;
using GarveDex.Revit.Extentions.Common.Controls.SortMarkClasses.Config;
using GarveDex.Revit.Extentions.Common.Controls.SortMarkClasses.HellperClasses;
using GarveDex.Revit.Extentions.Utilities;
using GarveDex.Utilities;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace GarveDex.Revit.FramingExtensions4D.SortMark.Dto
{
    /// <summary>
    /// Width and height for a generated image; nothing here checks them, but
    /// QrBarcodeConfiguration's getters replace non-positive values.
    /// </summary>
    public class ImageDimensions
    {
        public int W { get; set; }
        public int H { get; set; }
    }
    #region QR and barcode
    public class QrBarcodeConfiguration : IConfiguration
    {
        public string GUID { get; set; }
        public string ConfigurationName { get; set; }
        public SmConfigType Type { get; set; } = SmConfigType.QrBarCode;
        /// <summary>
        /// Supplies the root configuration folder; GetActiveConfigurationsLocation invokes it
        /// without a null check, so an unassigned delegate throws there (GetAllConfigurations
        /// swallows that and returns an empty list).
        /// </summary>
        public static Func<string> AcRevitSortMarkCoreCoreGetActiveConfigurationsLocation;
        /// <summary>
        /// "Unknown" and -1 are the values left in place when no category has been set on the
        /// configuration.
        /// </summary>
        public string CategoryName = "Unknown";
        public long CategoryId = -1;
        public EntryGuidAndName MarkParameter { get; set; }
        /// <summary>
        /// Defaults are 200x200 for QR and 600 wide by 200 high for barcodes; the getters below
        /// fall back to the same numbers.
        /// </summary>
        private ImageDimensions? _qrDimensions = new ImageDimensions { H = 200, W = 200 };
        private ImageDimensions? _barcodeDimensions = new ImageDimensions { H = 200, W = 600 };
        public List<NumberingPart<EntryGuidAndName>> SortMarkParts = new List<NumberingPart<EntryGuidAndName>>();
        public FilteringRules? FilterRules { get; set; } = new FilteringRules { };
        /// <summary>
        /// A null value is replaced with 200x200, and each non-positive side is reset to 200 on its
        /// own, e.g. W=0, H=150 becomes 200x150; the stored object is changed, so the repair lasts.
        /// </summary>
        public ImageDimensions QrDimensions
        {
            get
            {
                if (_qrDimensions == null)
                {
                    _qrDimensions = new ImageDimensions
                    {
                        W = 200,
                        H = 200,
                    };
                }
                if (_qrDimensions.H <= 0)
                {
                    _qrDimensions.H = 200;
                }
                if (_qrDimensions.W <= 0)
                {
                    _qrDimensions.W = 200;
                }
                return _qrDimensions;
            }
            set { _qrDimensions = value; }
        }
        /// <summary>
        /// Same repair as QrDimensions but with a 600 width default, e.g. W=-1, H=0 becomes
        /// 600x200.
        /// </summary>
        public ImageDimensions BarcodeDimensions
        {
            get
            {
                if (_barcodeDimensions == null)
                {
                    _barcodeDimensions = new ImageDimensions
                    {
                        W = 600,
                        H = 200,
                    };
                }
                if (_barcodeDimensions.H <= 0)
                {
                    _barcodeDimensions.H = 200;
                }
                if (_barcodeDimensions.W <= 0)
                {
                    _barcodeDimensions.W = 600;
                }
                return _barcodeDimensions;
            }
            set { _barcodeDimensions = value; }
        }
        /// <summary>
        /// Loads every file in the category's folder through AvailableConfigsProvider and unwraps
        /// each Item, with no filtering on mark parameter; any exception is swallowed and the list
        /// built so far (usually empty) is returned.
        /// </summary>
        public static async Task<List<QrBarcodeConfiguration>> GetAllConfigurations(string bic)
        {
            var configs = new List<QrBarcodeConfiguration>();
            try
            {
                string configLoc = GetActiveConfigurationsLocation(bic);
                var factory =
                       new XmlRepositoryFullReaderFactory<QrBarcodeConfiguration>();
                IProviderAsync<List<DeserializedObjectFromFile<QrBarcodeConfiguration>>> itemsProvider =
                    new AvailableConfigsProvider<QrBarcodeConfiguration>(configLoc,
                    factory);
                var configsItems = await itemsProvider.Provide();
                if (!CollectionUtils.IsNullOrEmptyIList(configsItems))
                {
                    foreach (var item in configsItems)
                    {
                        configs.Add(item.Item);
                    }
                }
            }
            catch (Exception)
            {
            }
            return configs;
        }
        /// <summary>
        /// All the readers and providers are built over the same configLoc, and the
        /// current-repository provider reads a CurrentRepository record through dr; Initialize runs
        /// before returning, and unlike GetAllConfigurations, exceptions here propagate to the
        /// caller.
        /// </summary>
        public static RepositoryManager<QrBarcodeConfiguration> ConstructRepositoryManager(string bic, IEventAggregator eventAggregator, EntryGuidAndName selectedParam)
        {
            string configLoc = GetActiveConfigurationsLocation(bic);
            IDirectoryRepository<QrBarcodeConfiguration> dr = new XmlDirectoryRepository<QrBarcodeConfiguration>(configLoc,
                new XmlFullReaderFactory<QrBarcodeConfiguration>());
            var factory =
                   new XmlRepositoryFullReaderFactory<QrBarcodeConfiguration>();
            var itemsProvider =
                new AvailableConfigsProvider<QrBarcodeConfiguration>(configLoc,
                factory);
            CurrentRepositoryProvider<QrBarcodeConfiguration> currProvider =
                new CurrentRepositoryProvider<QrBarcodeConfiguration>(dr,
                    new XmlRepositoryFullReaderFactory<CurrentRepository>());

            RepositoryManager<QrBarcodeConfiguration> m = new(configLoc, currProvider,
                itemsProvider,
                ConstructLoadedConfigsFilter(selectedParam),
                new DefaultSBSortMarkConfigurationConfigFactory(selectedParam),
                dr, factory, eventAggregator);
            m.Initialize();
            return m;
        }
        /// <summary>
        /// The checker that adds a default is used only when the parameter's Guid is not a
        /// by-config parameter; if it is one, or if the check throws (for example selectedParam is
        /// null), NonEmptyParameterConfigsChecker is used instead.
        /// </summary>
        public static IValueProvider<List<DeserializedObjectFromFile<QrBarcodeConfiguration>>, List<DeserializedObjectFromFile<QrBarcodeConfiguration>>>
            ConstructLoadedConfigsFilter(EntryGuidAndName selectedParam)
        {
            try
            {
                if (!AdditionalCalculatedParamInfoUtils.IsByConfigParam(selectedParam.Guid))
                {
                    return new AddDefaultIfNoEqualToSelectedParameterConfigsChecker(selectedParam);
                }
            }
            catch
            {

            }
            return new NonEmptyParameterConfigsChecker();
        }
        /// <summary>
        /// Builds &lt;root&gt;\QrBarcodes\&lt;bic&gt;, where root comes from the static delegate
        /// and bic names the category subfolder.
        /// </summary>
        public static string GetActiveConfigurationsLocation(string bic)
        {
            return Path.Combine(AcRevitSortMarkCoreCoreGetActiveConfigurationsLocation.Invoke(),
                    "QrBarcodes", bic);
        }
        public static string QrBarcodeFileLocationFileNameInUserSettings = "QRBarcodeImagesPathSettings.xml";
        public static string QrBarcodeDefaultFolderNameForQrImages = "QR Images";
    }
    /// <summary>
    /// Produces a one-item list holding a placeholder configuration bound to the given parameter,
    /// with a translated "please select" caption and the manager's NonSavableConfigurationGuid as
    /// its GUID.
    /// </summary>
    public class DefaultSBSortMarkConfigurationConfigFactory : IFactory<List<QrBarcodeConfiguration>>
    {
        private EntryGuidAndName _param;
        public DefaultSBSortMarkConfigurationConfigFactory(EntryGuidAndName param)
        {
            _param = param;
        }
        public List<QrBarcodeConfiguration> Construct()
        {
            QrBarcodeConfiguration config = new();
            config.MarkParameter = _param;
            config.ConfigurationName =
                 TranslationUtilities.GetText("globalCaptionPleaseSelectConfiguration", "-- Please Select Configuration");
            config.GUID = RepositoryManager<QrBarcodeConfiguration>.NonSavableConfigurationGuid;
            return new List<QrBarcodeConfiguration> { config };
        }
    }
    public class AddDefaultIfNoEqualToSelectedParameterConfigsChecker : IValueProvider<
        List<DeserializedObjectFromFile<QrBarcodeConfiguration>>, List<DeserializedObjectFromFile<QrBarcodeConfiguration>>>
    {
        private EntryGuidAndName _param;
        public AddDefaultIfNoEqualToSelectedParameterConfigsChecker(EntryGuidAndName param)
        {
            _param = param;
        }
        /// <summary>
        /// Drops entries without a MarkParameter, and returns a new empty list if none remain. If
        /// no remaining entry's MarkParameter equals _param, a placeholder for _param is put at
        /// index 0; e.g. [A(p1), B(null)] with _param p2 gives [placeholder, A]. Otherwise the
        /// filtered list is returned in its original order.
        /// </summary>
        public List<DeserializedObjectFromFile<QrBarcodeConfiguration>> Provide(List<DeserializedObjectFromFile<QrBarcodeConfiguration>> items)
        {
            if (!CollectionUtils.IsNullOrEmptyIList(items))
            {
                // FindAll returns a new list, so the later Insert changes only this copy and not
                // the caller's list.
                items =
                     items.FindAll(x => x.Item.MarkParameter != null);
                if (!CollectionUtils.IsNullOrEmptyIList(items))
                {
                    if (!items.Any(x => x.Item.MarkParameter.Equals(_param)))
                    {
                        var defaultConfig =
                           new DeserializedObjectFromFile<QrBarcodeConfiguration>(new DefaultSBSortMarkConfigurationConfigFactory(_param).Construct().FirstOrDefault());
                        items.Insert(0, defaultConfig);
                        return items;
                    }
                    if (!CollectionUtils.IsNullOrEmptyIList(items))
                    {
                        return items;
                    }
                }
            }
            return new List<DeserializedObjectFromFile<QrBarcodeConfiguration>>();
        }
    }
    public class EqualToSelectedParameterConfigsChecker : IValueProvider<
        List<DeserializedObjectFromFile<QrBarcodeConfiguration>>, List<DeserializedObjectFromFile<QrBarcodeConfiguration>>>
    {
        private EntryGuidAndName _param;
        public EqualToSelectedParameterConfigsChecker(EntryGuidAndName param)
        {
            _param = param;
        }
        /// <summary>
        /// Keeps only entries whose MarkParameter equals _param, e.g. [A(p1), B(p2), C(null)] with
        /// p1 gives [A]; null or empty input gives an empty list.
        /// </summary>
        public List<DeserializedObjectFromFile<QrBarcodeConfiguration>> Provide(List<DeserializedObjectFromFile<QrBarcodeConfiguration>> items)
        {
            if (!CollectionUtils.IsNullOrEmptyIList(items))
            {
                items =
                     items.FindAll(x => x.Item.MarkParameter != null);
                if (!CollectionUtils.IsNullOrEmptyIList(items))
                {
                    return
                        items.FindAll(x => x.Item.MarkParameter.Equals(_param));
                }
            }
            return new List<DeserializedObjectFromFile<QrBarcodeConfiguration>>();
        }
    }
    public class NonEmptyParameterConfigsChecker : IValueProvider<
       List<DeserializedObjectFromFile<QrBarcodeConfiguration>>, List<DeserializedObjectFromFile<QrBarcodeConfiguration>>>
    {
        /// <summary>
        /// Keeps entries with a non-null MarkParameter and always returns a list, never null, even
        /// for null input.
        /// </summary>
        public List<DeserializedObjectFromFile<QrBarcodeConfiguration>> Provide(List<DeserializedObjectFromFile<QrBarcodeConfiguration>> items)
        {
            if (!CollectionUtils.IsNullOrEmptyIList(items))
            {
                return
                    items.FindAll(x => x.Item.MarkParameter != null);
            }
            return new List<DeserializedObjectFromFile<QrBarcodeConfiguration>>();
        }
    }
    #endregion
}
