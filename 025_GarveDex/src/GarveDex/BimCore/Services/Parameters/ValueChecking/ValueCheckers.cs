using Autodesk.Revit.DB;
using GarveDex.Common.ValueChecking;

namespace GarveDex.BimCore.Services.Parameters.ValueChecking
{
    /// <summary>
    /// Takes every value.
    /// </summary>
    public class EmptyValueChecker : IValueCheckForObject
    {
        public bool IsValid(object value) => true;
    }

    /// <summary>
    /// Takes numbers and text that reads as a number.
    /// </summary>
    public class DoubleValueChecker : IValueCheckForObject
    {
        public bool IsValid(object value) => ValueParsing.TryDouble(value, out _);
    }

    /// <summary>
    /// Takes whole numbers and text that reads as one.
    /// </summary>
    public class IntegerValueChecker : IValueCheckForObject
    {
        public bool IsValid(object value) => value is bool || ValueParsing.TryDouble(value, out double number) && number % 1 == 0;
    }

    /// <summary>
    /// Takes what ToApiValueConverter can turn into a value of the spec.
    /// </summary>
    public class ApiValueChecker : IValueCheckForObject
    {
        private readonly Document _doc;
        private readonly ForgeTypeId _spec;

        public ApiValueChecker(Document doc, ForgeTypeId spec)
        {
            _doc = doc;
            _spec = spec;
        }

        public bool IsValid(object value)
        {
            try
            {
                return new ValueConverter.ToApiValueConverter(_doc, _spec).Convert(value) is double;
            }
            catch (System.ArgumentException)
            {
                return false;
            }
        }
    }
}
