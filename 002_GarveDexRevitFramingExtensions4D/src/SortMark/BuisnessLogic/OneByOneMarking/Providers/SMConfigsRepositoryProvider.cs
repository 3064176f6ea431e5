/*
 * Builds one SMConfigRepository per category and can cache it, keyed by the category id's
 * IntOrLong value. With caching on, a repeat request for the same category returns the stored
 * repository. With caching off, a new repository is built from the active configurations location
 * on every call.
 */
using GarveDex.Common.ValueProviders.Interfaces;
using GarveDex.ElementExtentions;
using GarveDex.Revit.Extentions.Common.Controls.SortMarkClasses.Config;
using GarveDex.Revit.Extentions.Common.Controls.SortMarkClasses.MultiConfig;
using static GarveDex.Revit.FramingExtensions4D.SortMark.Dto.QrBarcodeConfiguration;
using GarveDex.Utilities.Extensions;
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace GarveDex.Revit.FramingExtensions4D.SortMark.BuisnessLogic.OneByOneMarking.Providers
{
    public class SMConfigsRepositoryProvider : IValueProvider<Category, SMConfigRepository>
    {
        private DocumentContainer _docH;

        private bool _useCache;

        private Dictionary<long, SMConfigRepository> _configRepositoriesCache = new Dictionary<long, SMConfigRepository>();

        public SMConfigsRepositoryProvider(DocumentContainer docH, bool useCache = true)
        {
            _docH = docH;
            _useCache = useCache;
        }

        public SMConfigRepository Provide(Category category)
        {
            // A cached entry that is null counts as a miss, so the repository is rebuilt and
            // stored again.
            if (_useCache && _configRepositoriesCache.ContainsKey(category.Id.IntOrLong()) && _configRepositoriesCache[category.Id.IntOrLong()] != null)
            {
                return _configRepositoriesCache[category.Id.IntOrLong()];
            }

            var smConfigRepository = new SMConfigRepository(
                AcRevitSortMarkCoreCoreGetActiveConfigurationsLocation.Invoke(),
                category, null, false, true,
                SmConfigType.SortMarkConfiguration, true);

            if (_useCache)
            {
                _configRepositoriesCache[category.Id.IntOrLong()] = smConfigRepository;
            }
            return smConfigRepository;
        }

        /// <summary>
        /// The key is the enum value cast to long, so this removes a Provide entry only when that
        /// equals the category id's IntOrLong value. Remove on a missing key does nothing, any
        /// exception is swallowed, and nothing happens with caching off.
        /// </summary>
        public void ClearCache(BuiltInCategory bic)
        {
            try
            {
                if (_useCache)
                {
                    _configRepositoriesCache.Remove((long)bic);
                }

            }
            catch
            {
            }
        }
    }
}
