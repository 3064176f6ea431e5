/*
 * Implements ParameterValueProviderBase once per parameter storage kind, each pairing a Parameter
 * accessor in Read with a Parameter.Set overload in Write. It also holds a provider that does
 * nothing and the number parsing shared with the value checkers and ToApiValueConverter, so
 * checkers and writers accept the same input.
 */
using System;
using System.Globalization;
using Autodesk.Revit.DB;
using GarveDex.BimCore.Services.Parameters.ParameterValues;
using GarveDex.Common.ValueProviders.Interfaces;

namespace GarveDex.BimCore.Services.Parameters.ParameterValues.Double
{
    /// <summary>
    /// A number parameter: read as a double, or as the text Revit shows when asValueString is set.
    /// </summary>
    public class DoubleByParamValueProvider : ParameterValueProviderBase
    {
        /// <summary>
        /// When set, GetValue returns a string rather than a double, so callers get a different
        /// type.
        /// </summary>
        private readonly bool _asValueString;

        public DoubleByParamValueProvider(IValueProvider<Element, Parameter> parameterProvider, bool asValueString)
            : base(parameterProvider)
        {
            _asValueString = asValueString;
        }

        /// <summary>
        /// AsDouble gives the value in internal units, and AsValueString gives the text formatted
        /// with the document's units.
        /// </summary>
        protected override object Read(Parameter parameter) =>
            _asValueString ? parameter.AsValueString() : parameter.AsDouble();

        /// <summary>
        /// The flag is ignored here: text is parsed as a plain number and stored without unit
        /// conversion, so "2.5" stores 2.5.
        /// </summary>
        protected override bool Write(Parameter parameter, object value) =>
            ValueParsing.TryDouble(value, out double number) && parameter.Set(number);
    }
}

namespace GarveDex.BimCore.Services.Parameters.ParameterValues.Integer
{
    /// <summary>
    /// An integer parameter, Yes/No ones included.
    /// </summary>
    public class IntegerByParamValueProvider : ParameterValueProviderBase
    {
        public IntegerByParamValueProvider(IValueProvider<Element, Parameter> parameterProvider) : base(parameterProvider)
        {
        }

        protected override object Read(Parameter parameter) => parameter.AsInteger();

        protected override bool Write(Parameter parameter, object value)
        {
            // A bool is handled first because TryDouble refuses it: true becomes "True", which
            // does not parse.
            if (value is bool flag)
            {
                return parameter.Set(flag ? 1 : 0);
            }
            // Only whole numbers pass: 3.0 or "3" writes 3, and 3.5 is refused because 3.5 % 1 is
            // 0.5.
            return ValueParsing.TryDouble(value, out double number) && number % 1 == 0 && parameter.Set((int)number);
        }
    }
}

namespace GarveDex.BimCore.Services.Parameters.ParameterValues.String
{
    /// <summary>
    /// A text parameter.
    /// </summary>
    public class StringByParamValueProvider : ParameterValueProviderBase
    {
        public StringByParamValueProvider(IValueProvider<Element, Parameter> parameterProvider) : base(parameterProvider)
        {
        }

        protected override object Read(Parameter parameter) => parameter.AsString();

        /// <summary>
        /// Any value is written as its ToString text, so 12 becomes "12"; null is passed on as a
        /// null string.
        /// </summary>
        protected override bool Write(Parameter parameter, object value) => parameter.Set(value?.ToString());
    }
}

namespace GarveDex.BimCore.Services.Parameters.ParameterValues.ElementId
{
    /// <summary>
    /// A parameter that refers to an element: read as that element's name, written with an element id.
    /// </summary>
    public class NameByElementIdByParamValueProvider : ParameterValueProviderBase
    {
        public NameByElementIdByParamValueProvider(IValueProvider<Element, Parameter> parameterProvider)
            : base(parameterProvider)
        {
        }

        /// <summary>
        /// Read gives Revit's display text for the referenced element, not the id, so a value read
        /// is not one Write accepts.
        /// </summary>
        protected override object Read(Parameter parameter) => parameter.AsValueString();

        /// <summary>
        /// Only an ElementId is written; a name or a number is refused without a write.
        /// </summary>
        protected override bool Write(Parameter parameter, object value) =>
            value is Autodesk.Revit.DB.ElementId id && parameter.Set(id);
    }
}

namespace GarveDex.BimCore.Services.Parameters
{
    /// <summary>
    /// Any parameter read as the text Revit shows; only text parameters take a value.
    /// </summary>
    public class StringAsValueProviders : ParameterValueProviderBase
    {
        public StringAsValueProviders(IValueProvider<Element, Parameter> parameterProvider) : base(parameterProvider)
        {
        }

        protected override object Read(Parameter parameter) => parameter.AsValueString();

        protected override bool Write(Parameter parameter, object value) => parameter.Set(value?.ToString());
    }

    /// <summary>
    /// Reads nothing and writes nothing.
    /// </summary>
    public class EmptyValueProvider<TElement, TParameter, TValue> : IValueGeterAndSetter<TElement, TParameter, TValue>
    {
        /// <summary>
        /// The parameter provider returns default for every element, so code that looks up the
        /// parameter through it finds none.
        /// </summary>
        public IValueProvider<TElement, TParameter> ParameterProvider { get; } =
            new Common.ValueProviders.Implementations.FucValueProvider<TElement, TParameter>(x => default);

        public TValue GetValue(TElement element) => default;

        /// <summary>
        /// False tells callers that nothing was written.
        /// </summary>
        public bool SetValue(TElement element, TValue value) => false;
    }

    /// <summary>
    /// Shared by the double and integer writers, the value checkers and ToApiValueConverter.
    /// </summary>
    internal static class ValueParsing
    {
        /// <summary>
        /// A number from a number, or from text in the current or the invariant culture.
        /// </summary>
        public static bool TryDouble(object value, out double number)
        {
            // Boxed double and int values pass through unchanged.
            switch (value)
            {
                case double d:
                    number = d;
                    return true;
                case int i:
                    number = i;
                    return true;
                // The current culture is tried first, then the invariant one. Under a
                // comma-decimal culture "2,5" reads as 2.5 through the first parse, while "2.5"
                // fails there and gives 2.5 through the second. Exponents such as "1e3" give 1000.
                case string s:
                    return double.TryParse(s, NumberStyles.Float, CultureInfo.CurrentCulture, out number)
                           || double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out number);
                // Other convertible values go through invariant text, so 2.5m gives 2.5. Null and
                // non-convertible objects are refused.
                default:
                    // The number must be set before the && can skip the TryParse that would
                    // otherwise set it.
                    number = 0;
                    return value is IConvertible && double.TryParse(Convert.ToString(value, CultureInfo.InvariantCulture),
                        NumberStyles.Float, CultureInfo.InvariantCulture, out number);
            }
        }
    }
}
