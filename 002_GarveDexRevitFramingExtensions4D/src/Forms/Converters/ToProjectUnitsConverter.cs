/*
 * Multi-binding converters that show Revit internal length and angle values as text in the
 * project's units and parse edited text back. Most Convert methods expect the raw value in
 * values[0] and the Revit Document in values[1], format it through MyUnit, and store that Document
 * in a property. ConvertBack receives no document, so it parses with the stored one and only works
 * after Convert has run. Formatting failures yield the string "0", and text that cannot be parsed
 * returns UnsetValue. Some converters also accept a third StorageEnum binding to pass integer or
 * boolean values through without unit conversion.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;
using GarveDex.Revit.UnitUtilities;
using Autodesk.Revit.DB;

namespace GarveDex.Revit.FramingExtensions4D.Forms.Converters
{
    public class ToProjectUnitsConverter : MarkupExtension, IMultiValueConverter
    {
        /// <summary>
        /// Filled in by Convert and read by ConvertBack; it stays null until Convert has seen a
        /// Document.
        /// </summary>
        public Document Document { get; set; }

        public ToProjectUnitsConverter()
        {

        }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // Exactly two values are required. values[0] must be a boxed double, or the cast
                // below throws and "0" is returned.
                if (values.Length == 2 && values[1] != null && values[1] is Document && values[0] != DependencyProperty.UnsetValue)
                {
                    double val = (double)values[0];
                    var doc = values[1] as Document;
                    if (doc != null)
                    {
                        Document = doc;
                        return
                            MyUnit.ConvertLengthFromApiToVisibleStringValue(val, doc);
                    }
                }
            }
            catch
            {
            }
            return "0";
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            try
            {
                // A null value or parse text rejected by MyUnit returns UnsetValue, which leaves
                // the bound source unchanged.
                double red = MyUnit.ConvertLengthToApiFromVisibleStringValue(value.ToString(), Document, out bool valid);
                if (valid)
                    return new object[] { red };
            }
            catch
            {
            }
            return new object[] { DependencyProperty.UnsetValue };
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }

    /// <summary>
    /// Accepts the document in the second or the third binding, preferring the second. ConvertBack
    /// is inherited, so parsing uses whichever document this Convert stored. Unlike the base class,
    /// it calls the two-argument formatting overload.
    /// </summary>
    public class ToProjectLengthUnitsTwoDocumentsConverter : ToProjectLengthUnitsConverter
    {
        public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                if (values.Length >= 2 && values[0] != DependencyProperty.UnsetValue)
                {
                    if (values[1] != null && values[1] is Document ||
                        values[2] != null && values[2] is Document)
                    {
                        Document doc = values[1] as Document;
                        if (doc == null)
                            doc = values[2] as Document;

                        double val = (double)values[0];
                        if (doc != null)
                        {
                            Document = doc;
                            return
                                MyUnit.ConvertLengthFromApiToVisibleStringValue(val, doc);
                        }
                    }
                }
            }
            catch
            {
            }
            return "0";
        }
    }

    public class ToProjectLengthUnitsConverter : MarkupExtension, IMultiValueConverter
    {
        public Document Document { get; set; }
        /// <summary>
        /// Convert overwrites this whenever a third binding supplies it, and ConvertBack reads it,
        /// so the back-conversion follows the storage type seen by the last Convert.
        /// </summary>
        public StorageEnum storageEnum { get; set; } = StorageEnum.Double;

        public ToProjectLengthUnitsConverter()
        {

        }

        public virtual object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                if (values.Length >= 2 && values[1] != null && values[1] is Document && values[0] != DependencyProperty.UnsetValue)
                {

                    //try if there is a storageEnum value in the binding
                    try
                    {
                        // With an Integer storage type the value is returned as plain text with no
                        // unit conversion, for example 12 becomes "12". Boolean returns true only
                        // for 1. A parse failure, such as "1.5" under Integer, is swallowed and
                        // falls through to length formatting, as does the Double type.
                        if (values.Length == 3 && values[2] != DependencyProperty.UnsetValue && values[2] is StorageEnum storageEnum1)
                        {
                            storageEnum = storageEnum1;
                            switch (storageEnum1)
                            {
                                case StorageEnum.Integer:
                                    int dd = int.Parse(values[0].ToString());
                                    return dd.ToString();
                                case StorageEnum.Boolean:
                                    return int.Parse(values[0].ToString()) == 1;
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }

                    // The unboxing cast requires a boxed double; any other type throws and ends in
                    // "0".
                    double val = (double)values[0];

                    if (values[1] is Document doc)
                    {
                        Document = doc;
                        return
                                  MyUnit.ConvertLengthFromApiToVisibleStringValue(val, doc, true);
                    }
                }
            }
            catch
            {
            }
            return "0";
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            double res = 0;
            try
            {
                var val =
                    value.ToString();

                //try if there is a storageEnum value in the binding
                if (targetTypes != null && targetTypes.Length == 3)
                {
                    switch (storageEnum)
                    {
                        case StorageEnum.Integer:
                            return new object[] { System.Convert.ToDouble(val) };

                        case StorageEnum.Boolean:
                            if (bool.TryParse(val, out var outVal))
                            {
                                res = outVal ? 1 : 0;
                            }
                            return new object[] { res };
                    }
                }

                bool dimensionValid = false;

                // Length text is parsed against the Document that Convert stored.
                res = MyUnit.ConvertLengthToApiFromVisibleStringValue(val, Document, out dimensionValid);
                if (dimensionValid)
                    return new object[] { res };
            }
            catch
            {
            }
            // Text that doesn't parse leaves the source as it was.
            return new object[] { DependencyProperty.UnsetValue };
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }

    /// <summary>
    /// Convert passes values[0] through unchanged and only records the Document from values[1].
    /// ConvertBack parses the typed text into API units and formats it again, so the source
    /// receives text reformatted in project units rather than the raw input. It has no try/catch,
    /// so a wrongly typed value raises an exception out of the converter.
    /// </summary>
    public class LengthForDisplayConverter : MarkupExtension, IMultiValueConverter
    {
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }

        Document _document;

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            _document = (Document)values[1];
            return values[0];
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            double inApiU =
                MyUnit.ConvertLengthToApiFromVisibleStringValue((string)value, _document);
            var temp =
                MyUnit.ConvertFromApiToVisibleStringValue(inApiU, _document, SpecTypeId.Length);
            return new object[] { temp };
        }
    }


    /// <summary>
    /// Follows the same pattern as the length converter but formats and parses angles, and handles
    /// only the Integer storage type specially.
    /// </summary>
    public class ToProjectAngleUnitsConverter : MarkupExtension, IMultiValueConverter
    {
        public Document Document { get; set; }
        public StorageEnum storageEnum { get; set; }

        public ToProjectAngleUnitsConverter()
        {

        }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                if (values.Length >= 2 && values[1] != null && values[1] is Document && values[0] != DependencyProperty.UnsetValue)
                {

                    //try if there is a storageEnum value in the binding
                    try
                    {
                        // With Integer storage the value is shown as plain text without unit
                        // conversion; a parse failure falls through to angle formatting.
                        if (values.Length == 3 && values[2] is StorageEnum storageEnum1 && values[2] != DependencyProperty.UnsetValue)
                        {
                            storageEnum = storageEnum1;
                            switch (storageEnum1)
                            {
                                case StorageEnum.Integer:
                                    int dd = int.Parse(values[0].ToString());
                                    return dd.ToString();
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }

                    double val = (double)values[0];
                    var doc = values[1] as Document;
                    if (doc != null)
                    {
                        Document = doc;
                        return
                            MyUnit.ConvertAngleFromApiToVisibleStringValue(val, doc);
                    }
                }
            }
            catch
            {
            }
            return "0";
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            try
            {
                var val =
                    value.ToString();

                //try if there is a storageEnum value in the binding
                if (targetTypes != null && targetTypes.Length == 3)
                {
                    // Integer text goes back as a double; every other storage type is parsed as an
                    // angle with the stored Document.
                    switch (storageEnum)
                    {
                        case StorageEnum.Integer:
                            return new object[] { System.Convert.ToDouble(val) };
                    }
                }

                var dimensionValid = false;

                double red = MyUnit.ConvertAngleToApiFromVisibleStringValue(val, Document, out dimensionValid);
                if (dimensionValid)
                    return new object[] { red };
            }
            catch
            {
            }
            return new object[] { DependencyProperty.UnsetValue };
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}
