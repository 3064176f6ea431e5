/*
 * Describes one parameter and reads or writes its value on any given element. The indexer asks
 * Holder which element carries the parameter and which value provider to use, then runs the
 * matching converter only when convert is set. A write is dropped unless ValueChecker accepts the
 * value before any conversion. ValueType is derived from the storage type and the spec rather than
 * stored.
 */
using Autodesk.Revit.DB;
using GarveDex.BimCore.Enums;
using GarveDex.BimCore.Services.Parameters;
using GarveDex.BimCore.Services.Parameters.ValueChecking;
using GarveDex.BimCore.Services.Parameters.ValueConverter;
using GarveDex.Common.ValueChecking;
using GarveDex.Common.ValueConverter;

namespace GarveDex.BimCore.Models.Parameters
{
    /// <inheritdoc cref="IParamInfo"/>
    public class ParamInfo : IParamInfoFilter
    {
        public ParamInfo()
        {
        }

        public ParamInfo(string uid, string name, ParameterSource source)
        {
            Uid = uid;
            Name = name;
            Source = source;
        }

        public string Uid { get; set; }

        /// <summary>As a filter, the parameter is known by its Uid.</summary>
        public string Guid => Uid;

        public string Name { get; set; }

        public string NameSource => $"{Name} [{Source}]";

        /// <summary>
        /// INVALID marks a parameter with no built-in counterpart, and Holder then skips the
        /// built-in fallback.
        /// </summary>
        public BuiltInParameter BiP { get; set; } = BuiltInParameter.INVALID;

        public ParameterSource Source { get; set; }

        public StorageType ParamStorageType { get; set; }

        public ForgeTypeId Type { get; set; }

        /// <summary>The spec whose units the converters use.</summary>
        public ForgeTypeId UT { get; set; }

        /// <summary>The unit in which the value is shown.</summary>
        public ForgeTypeId DUT { get; set; }

        public ParameterValueType ValueType
        {
            get
            {
                // Integer storage splits on the spec: a YesNo spec gives Boolean and any other
                // spec gives Integer. String, None and any other storage fall through to String.
                switch (ParamStorageType)
                {
                    case StorageType.Double:
                        return ParameterValueType.Double;
                    case StorageType.Integer:
                        return Type == SpecTypeId.Boolean.YesNo ? ParameterValueType.Boolean : ParameterValueType.Integer;
                    case StorageType.ElementId:
                        return ParameterValueType.ElementId;
                    default:
                        return ParameterValueType.String;
                }
            }
        }

        public Parameter P { get; set; }

        public IValueGeterAndSetter<Element, Parameter, object> ParameterProvider { get; set; } =
            new EmptyValueProvider<Element, Parameter, object>();

        public IValueCheckForObject ValueChecker { get; set; } = new EmptyValueChecker();

        public IValueConverter<object, object> ValueConverterFromApi { get; set; } = new EmptyValueConverter();

        public IValueConverter<object, object> ValueConverterToApi { get; set; } = new EmptyValueConverter();

        public object this[Element element, bool convert, bool useBiPForShared, bool useTypeForInstance]
        {
            get
            {
                Element holder = Holder(element, useBiPForShared, useTypeForInstance, out IValueGeterAndSetter<Element, Parameter, object> provider);
                object value = provider.GetValue(holder);
                return convert ? ValueConverterFromApi.Convert(value) : value;
            }
            set
            {
                // The check sees the value as the caller passed it, before ValueConverterToApi
                // runs; a rejected value returns without touching the element.
                if (!ValueChecker.IsValid(value))
                {
                    return;
                }
                Element holder = Holder(element, useBiPForShared, useTypeForInstance, out IValueGeterAndSetter<Element, Parameter, object> provider);
                provider.SetValue(holder, convert ? ValueConverterToApi.Convert(value) : value);
            }
        }

        /// <summary>
        /// The element that holds the parameter, and the provider that reads it there.
        /// </summary>
        private Element Holder(Element element, bool useBiPForShared, bool useTypeForInstance,
            out IValueGeterAndSetter<Element, Parameter, object> provider)
        {
            // Starts from the configured provider; only the built-in fallback below replaces it.
            provider = ParameterProvider;
            // No fallback is tried when there is no element or when the configured provider's own
            // parameter lookup finds the parameter on the element itself.
            if (element == null || ParameterProvider.ParameterProvider.Provide(element) != null)
            {
                return element;
            }
            // The built-in parameter on the same element is tried before the type. It needs
            // useBiPForShared, a known BiP and the element actually having that parameter. The
            // value is then read and written through a new provider built on
            // ParameterByBuiltInProvider.
            if (useBiPForShared && BiP != BuiltInParameter.INVALID && element.get_Parameter(BiP) != null)
            {
                provider = new StringAsValueProviders(new ParameterByBuiltInProvider(BiP));
                return element;
            }
            // The type is looked up even when useTypeForInstance is false. The element itself is
            // returned when the flag is off or there is no type, so the caller reads the missing
            // parameter from the original element.
            Element type = element.Document?.GetElement(element.GetTypeId());
            return useTypeForInstance && type != null ? type : element;
        }
    }
}
