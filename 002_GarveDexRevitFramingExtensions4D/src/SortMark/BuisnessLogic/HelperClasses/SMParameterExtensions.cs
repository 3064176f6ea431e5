/*
 * Turns SMParameter settings into ParamInfo descriptors that read parameter values from Revit
 * elements. ToParamInfo first settles on a built-in parameter id. It then picks a value checker,
 * converters to and from API units and a value provider according to the storage type. Source and
 * storage type are mapped through ToParameterSource and ToStorageType. GetParameterProvider,
 * called from most provider branches, decides whether a Parameter is looked up by built-in id or
 * by name, and on the element or on its type. ToParamInfo never throws: failures are logged to
 * debug output and give null.
 */
using GarveDex.BimCore.Enums;
using GarveDex.BimCore.Models.Parameters;
using GarveDex.BimCore.Services.Parameters;
using GarveDex.BimCore.Services.Parameters.ValueChecking;
using GarveDex.BimCore.Services.Parameters.ValueConverter;
using GarveDex.BimCore.Services.Parameters.ParameterValues.Double;
using GarveDex.Common.Filtering.Implementations.CriteriaComparers;
using GarveDex.Common.Filtering.Interfaces;
using GarveDex.Common.ValueChecking;
using GarveDex.Common.ValueConverter;
using GarveDex.Common.ValueProviders.Implementations;
using GarveDex.Common.ValueProviders.Interfaces;
using GarveDex.Revit.Extentions.Common.Controls.SortMarkClasses.Config;
using GarveDex.Revit.UnitUtilities;

using Autodesk.Revit.DB;

using System.Collections.Generic;
using GarveDex.BimCore.Services.Parameters.ParameterValues.Integer;
using GarveDex.BimCore.Services.Parameters.ParameterValues.String;
using GarveDex.BimCore.Services.Parameters.ParameterValues.ElementId;

namespace GarveDex.Revit.FramingExtensions4D.SortMark.BuisnessLogic.HelperClasses
{
    public static class SMParameterExtensions
    {
        /// <summary>
        /// Returns null when the parameter neither exists nor carries a ValueProvider, when its
        /// storage type is noneType or unlisted, or when anything throws, so callers must check for
        /// null. A ValueProvider alone passes the first test even when Exists is false.
        /// </summary>
        public static ParamInfo ToParamInfo(this SMParameter smParam, Document doc)
        {
            try
            {
                if (smParam.Exists || smParam.ValueProvider != null)
                {
                    if (smParam.StorageType == SMParameter.ParameterStorageType.doubleType
                        || smParam.StorageType == SMParameter.ParameterStorageType.integerType
                        || smParam.StorageType == SMParameter.ParameterStorageType.stringType
                        || smParam.StorageType == SMParameter.ParameterStorageType.elementIdType
                        )
                    {
                        // These defaults stay wherever the switch below doesn't replace them.
                        // String and element id parameters end up with EmptyValueChecker and both
                        // EmptyValueConverter instances. Double parameters without a valid unit
                        // type keep the empty converters.
                        IValueCheckForObject valueChecker = new EmptyValueChecker();
                        IValueCheckForObject emptyValueChecker = new EmptyValueChecker();
                        IValueCheckForObject doubleChecker = new DoubleValueChecker();
                        IValueCheckForObject intChecker = new IntegerValueChecker();
                        IValueConverter<object, object> convertFromApi = new EmptyValueConverter();
                        IValueConverter<object, object> convertFromToApi = new EmptyValueConverter();
                        IValueGeterAndSetter<Element, Parameter, object> provider = new EmptyValueProvider<Element, Parameter, object>();
                        List<ICriteriaComparer<Element, Parameter, object>> critera = new List<ICriteriaComparer<Element, Parameter, object>>();
                        critera.Add(new EmptyCriteriaComparer<Element, Parameter>());





                        // When Type is bip, InternalName is parsed as a BuiltInParameter enum
                        // name. If Type is anything else, the parse fails or the parse yields
                        // INVALID, smParam.BiP is used instead. If BiP is INVALID too, bip stays
                        // INVALID, which GetParameterProvider treats as a request to find the
                        // parameter by name.
                        var bip = BuiltInParameter.INVALID;
                        if (smParam.Type == SMParameter.ParameterType.bip)
                        {
                            if (System.Enum.TryParse(smParam.InternalName, out BuiltInParameter parsedBip))
                            {
                                bip = parsedBip;
                            }
                        }
                        if (bip == BuiltInParameter.INVALID)
                        {
                            bip = smParam.BiP;
                        }

                        switch (smParam.StorageType)
                        {
                            case SMParameter.ParameterStorageType.doubleType:
                                // With a unit type that MyUnit accepts, values are checked and
                                // converted against the document's units in both directions.
                                // Otherwise only a plain double check applies and values pass
                                // through unconverted. The provider is built the same way in both
                                // cases.
                                if (MyUnit.IsValidUnitType(smParam.ParameterUnitType))
                                {
                                    valueChecker = new ApiValueChecker(doc, smParam.ParameterUnitType);
                                    convertFromToApi = new ToApiValueConverter(doc, smParam.ParameterUnitType);
                                    convertFromApi = new FromApiValueConverter(doc, smParam.ParameterUnitType);
                                }
                                else
                                {
                                    valueChecker = doubleChecker;
                                }
                                provider = new DoubleByParamValueProvider(GetParameterProvider(smParam, bip), false);
                                break;
                            case SMParameter.ParameterStorageType.integerType:

                                // Branches are tried in order, so a custom ValueProvider on the
                                // SMParameter wins over everything, and this is the only storage
                                // type where it is used. Yes/No parameters are read as integers
                                // but keep EmptyValueChecker rather than the integer checker. The
                                // two fixed built-in ids below are read through
                                // StringAsValueProviders. The second of them ignores Source and
                                // InternalName and always looks the id up through
                                // ParameterByFamilyBuiltInProvider. Every other integer gets
                                // IntegerValueChecker.
                                if (smParam.ValueProvider != null)
                                {
                                    provider = smParam.ValueProvider;
                                }
                                else if (smParam.DefinitionParameterType == SpecTypeId.Boolean.YesNo)
                                {
                                    provider = new IntegerByParamValueProvider(GetParameterProvider(smParam, bip));
                                }
                                else if ((long)bip == -1001006L)
                                {
                                    valueChecker = emptyValueChecker;
                                    provider = new StringAsValueProviders(GetParameterProvider(smParam, bip));

                                }
                                else if ((long)bip == -1001550L)
                                {
                                    provider = new StringAsValueProviders(new ParameterByFamilyBuiltInProvider((BuiltInParameter)(-1001550L)));
                                }
                                else
                                {
                                    valueChecker = intChecker;
                                    provider = new IntegerByParamValueProvider(GetParameterProvider(smParam, bip));
                                }

                                break;
                            // Element id and string parameters get only a provider; checker and
                            // converters keep their empty defaults.
                            case SMParameter.ParameterStorageType.elementIdType:
                                provider = new NameByElementIdByParamValueProvider(GetParameterProvider(smParam, bip));
                                break;
                            case SMParameter.ParameterStorageType.stringType:
                                provider = new StringByParamValueProvider(GetParameterProvider(smParam, bip));
                                break;
                        }


                        // Uid comes from FullGuid and Name from DisplayName. Source and storage
                        // type go through the mapping methods below, where family becomes
                        // Instance.
                        return new ParamInfo
                        {
                            Uid = smParam.FullGuid,
                            BiP = bip,
                            Name = smParam.DisplayName,
                            ParameterProvider = provider,
                            ValueChecker = valueChecker,
                            ValueConverterFromApi = convertFromApi,
                            ValueConverterToApi = convertFromToApi,
                            Source = smParam.Source.ToParameterSource(),
                            ParamStorageType = smParam.StorageType.ToStorageType(),
                            Type = smParam.DefinitionParameterType,
                            UT = smParam.ParameterUnitType,


                        };
                    }
                }
            }
            catch (System.Exception ex)
            {
                // The exception is only written to debug output; the caller receives null and
                // cannot tell a failure from an unsupported parameter.
                System.Diagnostics.Debug.WriteLine(ex);
            }



            return null;
        }

        /// <summary>
        /// With a built-in id, only Source type reads from the element's type; every other source,
        /// typeSHARED included, reads the id from the element itself. Without one, the parameter is
        /// searched by InternalName: on the type for type and typeSHARED, on the element otherwise.
        /// The shared flag is true only for typeSHARED on the type side and SHARED on the element
        /// side. Both name-based providers are wrapped with SearchByNameIfNone.
        /// </summary>
        public static IValueProvider<Element, Parameter> GetParameterProvider(this SMParameter smParam, BuiltInParameter bip)
        {
            IValueProvider<Element, Parameter> valueProvider = new EmptyParameterProvider();

            // -1 is the value of BuiltInParameter.INVALID, which ToParamInfo passes on when no
            // built-in id could be resolved.
            if ((long)bip != -1L)
            {
                if (smParam.Source == SMParameter.ParameterSource.type)
                {
                    valueProvider = new ParameterByTypeBuiltInProvider(bip);
                }
                else
                {
                    valueProvider = new ParameterByBuiltInProvider(bip);
                }
            }
            else
            {
                if (smParam.Source == SMParameter.ParameterSource.type || smParam.Source == SMParameter.ParameterSource.typeSHARED)
                {
                    valueProvider = new ParameterByTypeParameterNameProviderAndSharedOrNot(smParam.InternalName, smParam.Source == SMParameter.ParameterSource.typeSHARED).SearchByNameIfNone();
                }
                else
                {
                    valueProvider = new ParameterByParameterNameProviderAndSharedOrNot(smParam.InternalName, smParam.Source == SMParameter.ParameterSource.SHARED).SearchByNameIfNone();
                }
            }

            return valueProvider;
        }

        /// <summary>
        /// Maps names one to one, except family, which maps to Instance; unlisted values give
        /// Invalid.
        /// </summary>
        public static ParameterSource ToParameterSource(this SMParameter.ParameterSource source)
        {
            switch (source)
            {
                case SMParameter.ParameterSource.invalid:
                    return ParameterSource.Invalid;
                case SMParameter.ParameterSource.instance:
                    return ParameterSource.Instance;
                case SMParameter.ParameterSource.SHARED:
                    return ParameterSource.SHARED;
                case SMParameter.ParameterSource.type:
                    return ParameterSource.Type;
                case SMParameter.ParameterSource.typeSHARED:
                    return ParameterSource.TypeSHARED;
                case SMParameter.ParameterSource.project:
                    return ParameterSource.Project;
                case SMParameter.ParameterSource.global:
                    return ParameterSource.Global;
                case SMParameter.ParameterSource.bip:
                    return ParameterSource.BuiltIn;
                case SMParameter.ParameterSource.family:
                    return ParameterSource.Instance;
                default:
                    break;
            }
            return ParameterSource.Invalid;
        }

        /// <summary>
        /// noneType and any unlisted value both give StorageType.None.
        /// </summary>
        public static StorageType ToStorageType(this SMParameter.ParameterStorageType storageType)
        {
            switch (storageType)
            {
                case SMParameter.ParameterStorageType.doubleType:
                    return StorageType.Double;
                case SMParameter.ParameterStorageType.integerType:
                    return StorageType.Integer;
                case SMParameter.ParameterStorageType.stringType:
                    return StorageType.String;
                case SMParameter.ParameterStorageType.elementIdType:
                    return StorageType.ElementId;
                case SMParameter.ParameterStorageType.noneType:
                    return StorageType.None;
                default:
                    break;
            }
            return StorageType.None;

        }

    }
}
