/*
 * Lists the elements numbered under a given configuration as view models, ordered by their stored
 * number. An injected provider supplies the elements. For each one, the schema provider reads its
 * stored SMOneByOneElementNumber, and only elements whose ConfigurationGUID matches the config are
 * kept. The configuration parameter is then read from each kept element, and elements with a blank
 * value are dropped.
 */
using GarveDex.Common.ValueProviders.Interfaces;
using GarveDex.ElementExtentions;
using GarveDex.ElementUtils.PersistanceUtils;
using GarveDex.Revit.Extentions.Common.Controls.SortMarkClasses.Config;
using GarveDex.Revit.FramingExtensions4D.SortMark.BuisnessLogic.OneByOneMarking.Models;
using GarveDex.Revit.FramingExtensions4D.SortMark.BuisnessLogic.OneByOneMarking.Persistance;
using GarveDex.Revit.FramingExtensions4D.SortMark.BuisnessLogic.OneByOneMarking.ViewModels;
using GarveDex.Revit.FramingExtensions4D.SortMark.BuisnessLogic.HelperClasses;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;

namespace GarveDex.Revit.FramingExtensions4D.SortMark.BuisnessLogic.OneByOneMarking.Providers
{
    public class MarkedElementViewModelsProvider : IValueProvider<SMConfig, IEnumerable<MarkedElementViewModel>>
    {
        private DocumentContainer _docH;

        private IProvider<IEnumerable<Element>> _markedElementsProvider;
        private IProvider<GeneralElementSchema<SMOneByOneElementNumber>> _elementNumberSchemaProvider;

        public MarkedElementViewModelsProvider(DocumentContainer docH,
            IProvider<IEnumerable<Element>> markedElementsProvider,
            IProvider<GeneralElementSchema<SMOneByOneElementNumber>> elementNumberSchemaProvider)
        {
            _docH = docH;
            _markedElementsProvider = markedElementsProvider;
            _elementNumberSchemaProvider = elementNumberSchemaProvider;
        }

        /// <summary>
        /// This is a lazy iterator, so nothing runs until the result is enumerated. A null config
        /// yields an empty sequence.
        /// </summary>
        public IEnumerable<MarkedElementViewModel> Provide(SMConfig smConfig)
        {
            if (smConfig == null)
            {
                yield break;
            }
            // The schema provider's Provide is called per element in both the filter and the sort.
            // The sort reads AssignedNumber without a null check, relying on the Where having
            // already dropped elements with no stored info. OrderBy is stable, so elements with
            // equal numbers keep the provider's order.
            var result = _markedElementsProvider.Provide().Where(e =>
                    _elementNumberSchemaProvider.Provide().GetInfo(e)?.ConfigurationGUID == smConfig.ConfigurationGUID)
                .OrderBy(x => _elementNumberSchemaProvider.Provide().GetInfo(x).AssignedNumber)
                .AsEnumerable();

            var pi = smConfig.ConfigurationParameter.ToParamInfo(_docH.Doc);
            foreach (var e in result)
            {
                // A null parameter value becomes null through the conditional access, so it is
                // skipped along with empty or whitespace values.
                string value = pi[e, true, true, false]?.ToString();
                if (string.IsNullOrWhiteSpace(value))
                {
                    continue;
                }
                yield return new MarkedElementViewModel(new MarkedElementModel() { E = e, PI = pi, Mark = value });
            }
        }


    }
}
