using Autodesk.Revit.DB;
using GarveDex.Common.ValueProviders.Interfaces;

namespace GarveDex.BimCore.Services.Parameters.ParameterValues
{
    /// <summary>
    /// Reads and writes an element's value through the parameter that the parameter provider finds; an element
    /// without that parameter has no value and takes none.
    /// </summary>
    public abstract class ParameterValueProviderBase : IValueGeterAndSetter<Element, Parameter, object>
    {
        protected ParameterValueProviderBase(IValueProvider<Element, Parameter> parameterProvider)
        {
            ParameterProvider = parameterProvider;
        }

        public IValueProvider<Element, Parameter> ParameterProvider { get; }

        public object GetValue(Element element)
        {
            Parameter parameter = ParameterProvider.Provide(element);
            return parameter == null ? null : Read(parameter);
        }

        public bool SetValue(Element element, object value)
        {
            Parameter parameter = ParameterProvider.Provide(element);
            return parameter != null && !parameter.IsReadOnly && Write(parameter, value);
        }

        protected abstract object Read(Parameter parameter);

        protected abstract bool Write(Parameter parameter, object value);
    }
}
