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
    /// From a number a user typed, in the unit the document shows the spec in, to the number the model stores.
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

        public object Convert(object value) =>
            ValueParsing.TryDouble(value, out double number) ? UnitUtils.ConvertToInternalUnits(number, DisplayUnit(_doc, _spec)) : value;

        /// <summary>
        /// The unit in which the document shows values of the spec.
        /// </summary>
        internal static ForgeTypeId DisplayUnit(Document doc, ForgeTypeId spec) => doc.GetUnits().GetFormatOptions(spec).GetUnitTypeId();
    }

    /// <summary>
    /// From the number the model stores for a value of the spec to the number in the unit the document shows.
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

        public object Convert(object value) =>
            value is double number ? UnitUtils.ConvertFromInternalUnits(number, ToApiValueConverter.DisplayUnit(_doc, _spec)) : value;
    }
}
