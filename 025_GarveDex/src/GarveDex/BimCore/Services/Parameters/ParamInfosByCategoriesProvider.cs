/*
 * Builds the parameter list for a set of categories. The category filter provider narrows the
 * document's elements, and the element filter narrows them further. Each remaining element's own
 * parameters, and then its type's, become ParamInfo entries keyed by Uid. The first entry for each
 * Uid is kept and later ones are dropped, so the result holds each key once.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using GarveDex.BimCore.Enums;
using GarveDex.BimCore.Models.Parameters;
using GarveDex.BimCore.Services.Parameters.ParameterValues.Double;
using GarveDex.BimCore.Services.Parameters.ParameterValues.ElementId;
using GarveDex.BimCore.Services.Parameters.ParameterValues.Integer;
using GarveDex.BimCore.Services.Parameters.ParameterValues.String;
using GarveDex.BimCore.Services.Parameters.ValueChecking;
using GarveDex.Common.Filtering.Interfaces;
using GarveDex.Common.ValueChecking;
using GarveDex.Common.ValueProviders.Interfaces;
using GarveDex.ElementExtentions;

namespace GarveDex.BimCore.Services.Parameters
{
    /// <summary>
    /// The parameters that the elements of the categories have, on them and on their types, once each: the elements
    /// are those of the document that pass the categories' element filter and the element filter.
    /// </summary>
    public class ParamInfosByCategoriesProvider : IValueProvider<List<BuiltInCategory>, IEnumerable<IParamInfo>>
    {
        private readonly DocumentContainer _docH;
        private readonly IValueProvider<List<BuiltInCategory>, ElementFilter> _filterProvider;
        private readonly IFilter<Element> _elementFilter;

        public ParamInfosByCategoriesProvider(DocumentContainer docH,
            IValueProvider<List<BuiltInCategory>, ElementFilter> filterProvider, IFilter<Element> elementFilter)
        {
            _docH = docH;
            _filterProvider = filterProvider;
            _elementFilter = elementFilter;
        }

        public IEnumerable<IParamInfo> Provide(List<BuiltInCategory> categories)
        {
            // Reset comes first so that a stateful filter, such as DistinctElementFilter
            // remembering elements already seen, starts clean on each call.
            _elementFilter.Reset();
            var result = new Dictionary<string, IParamInfo>();
            foreach (Element element in new FilteredElementCollector(_docH.Doc).WherePasses(_filterProvider.Provide(categories)))
            {
                if (!_elementFilter.Belongs(element))
                {
                    continue;
                }
                // An element without a type gives an invalid id, GetElement then returns null, and
                // only the element's own parameters are read.
                Element type = _docH.Doc.GetElement(element.GetTypeId());
                // Element parameters go ahead of type parameters, and each is marked ofType. That
                // marking makes its source Type or TypeSHARED and its lookup provider point at the
                // element's type.
                IEnumerable<ParamInfo> infos = element.GetOrderedParameters().Select(x => ToParamInfo(x, false))
                    .Concat(type?.GetOrderedParameters().Select(x => ToParamInfo(x, true)) ?? Enumerable.Empty<ParamInfo>());
                // Only unseen keys are added, so P and the other details come from the first
                // element that had the parameter.
                foreach (ParamInfo info in infos.Where(x => !result.ContainsKey(x.Uid)))
                {
                    result.Add(info.Uid, info);
                }
            }
            return result.Values;
        }

        /// <summary>
        /// The parameter as a ParamInfo that finds it on other elements: a built-in one by its BuiltInParameter,
        /// others by name, shared or not. Its Uid is "name-source-guid-builtin", e.g. "DOOR_NUMBER-Instance--1--1001203".
        /// </summary>
        internal static ParamInfo ToParamInfo(Parameter parameter, bool ofType)
        {
            // Only an InternalDefinition yields a built-in parameter; any other definition gives
            // INVALID.
            BuiltInParameter bip = (parameter.Definition as InternalDefinition)?.BuiltInParameter ?? BuiltInParameter.INVALID;
            // Order decides the source. A type parameter is only Type or TypeSHARED. On an
            // instance, the project information element wins, then shared, then built-in, and
            // otherwise Instance. For example, a shared parameter on ProjectInfo is Project, not
            // SHARED.
            ParameterSource source = ofType
                ? parameter.IsShared ? ParameterSource.TypeSHARED : ParameterSource.Type
                : parameter.Element is ProjectInfo ? ParameterSource.Project
                : parameter.IsShared ? ParameterSource.SHARED
                : bip != BuiltInParameter.INVALID ? ParameterSource.BuiltIn : ParameterSource.Instance;
            string name = parameter.Definition.Name;
            // Built-in parameters are found again by their BuiltInParameter, others by name and
            // shared flag; the type variants read from the element's type.
            IValueProvider<Element, Parameter> parameterProvider = bip != BuiltInParameter.INVALID
                ? ofType ? new ParameterByTypeBuiltInProvider(bip) : new ParameterByBuiltInProvider(bip)
                : ofType ? new ParameterByTypeParameterNameProviderAndSharedOrNot(name, parameter.IsShared)
                : new ParameterByParameterNameProviderAndSharedOrNot(name, parameter.IsShared);
            // Only Double and Integer storage get a real checker; ElementId and string values keep
            // EmptyValueChecker.
            IValueCheckForObject checker = new EmptyValueChecker();
            IValueGeterAndSetter<Element, Parameter, object> valueProvider;
            switch (parameter.StorageType)
            {
                case StorageType.Double:
                    valueProvider = new DoubleByParamValueProvider(parameterProvider, false);
                    checker = new DoubleValueChecker();
                    break;
                case StorageType.Integer:
                    valueProvider = new IntegerByParamValueProvider(parameterProvider);
                    checker = new IntegerValueChecker();
                    break;
                case StorageType.ElementId:
                    valueProvider = new NameByElementIdByParamValueProvider(parameterProvider);
                    break;
                default:
                    valueProvider = new StringByParamValueProvider(parameterProvider);
                    break;
            }
            // Non-shared parameters get "-1" in place of a GUID, so two of them differ in Uid only
            // by name or built-in id and source.
            string guid = parameter.IsShared ? parameter.GUID.ToString() : "-1";
            // For example, a non-shared, non-built-in instance parameter named Mark has BiP
            // INVALID, whose integer value is -1. That gives the Uid "Mark-Instance--1--1".
            return new ParamInfo($"{(bip != BuiltInParameter.INVALID ? bip.ToString() : name)}-{source}-{guid}-{(int)bip}", name, source)
            {
                BiP = bip,
                ParamStorageType = parameter.StorageType,
                Type = parameter.Definition.GetDataType(),
                P = parameter,
                ParameterProvider = valueProvider,
                ValueChecker = checker
            };
        }
    }
}
