using Autodesk.Revit.DB;
using GarveDex.Common.ValueConverter;

namespace GarveDex.BimCore.Services.Parameters.ValueConverter
{
    /// <summary>
    /// Leaves the value as it is.
    /// </summary>
    public class EmptyValueConverter : IValueConverter<object, object>
    {
        public object Convert(object value) => value;
    }

    /// <summary>
    /// From what a user typed to the number the model stores for a parameter of the spec.
    /// </summary>
    public class ToApiValueConverter : IValueConverter<object, object>
    {
        private readonly Document _doc;
        private readonly ForgeTypeId _spec;

        public ToApiValueConverter(Document doc, ForgeTypeId spec)
        {
            _doc = doc;
            _spec = spec;
        }

        public object Convert(object value) => ValueParsing.TryDouble(value, out double number) ? number : value;
    }

    /// <summary>
    /// From the number the model stores for a parameter of the spec to what a user sees.
    /// </summary>
    public class FromApiValueConverter : IValueConverter<object, object>
    {
        private readonly Document _doc;
        private readonly ForgeTypeId _spec;

        public FromApiValueConverter(Document doc, ForgeTypeId spec)
        {
            _doc = doc;
            _spec = spec;
        }

        public object Convert(object value) => value;
    }
}
