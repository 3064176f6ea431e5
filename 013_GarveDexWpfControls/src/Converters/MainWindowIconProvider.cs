/*
 * Markup extension and value converter that supplies a bitmap icon from the controls assembly's
 * resources. In markup, ProvideValue hands back one static instance, created on first use and
 * shared afterward, so every binding uses the bitmaps that instance loaded in its constructor.
 * Convert returns the default bitmap and also assigns it to a Window passed as the value. GetIcon
 * builds a fresh bitmap and turns it into a System.Drawing.Icon for callers needing that type.
 */
using GarveDex.Utilities;
using System;
using System.Drawing;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;
using System.Windows.Media.Imaging;

namespace GarveDex.Wpf.Controls.Converters
{
    public class MainWindowIconProvider : MarkupExtension, IValueConverter
    {
        /// <summary>
        /// Lazily created on the first ProvideValue call and reused for every later one.
        /// </summary>
        private static MainWindowIconProvider? _converter;

        private BitmapImage _default;
        private BitmapImage _modelingAndDesign;
        private BitmapImage _draftingAndDocumentation;
        private BitmapImage _designDataAndExchange;
        private BitmapImage _platforms;

        public MainWindowIconProvider()
        {
            // Pack URIs resolve against resources built into the GarveDex.Wpf.Controls assembly,
            // so these files must stay at these paths as Resource items.
            _default = new BitmapImage(new Uri("pack://application:,,,/GarveDex.Wpf.Controls;component/Resources/default_icon16.ico", UriKind.RelativeOrAbsolute));
            _modelingAndDesign = new BitmapImage(new Uri("pack://application:,,,/GarveDex.Wpf.Controls;component/Resources/3d_modeling_icon16.ico", UriKind.RelativeOrAbsolute));
            _draftingAndDocumentation = new BitmapImage(new Uri("pack://application:,,,/GarveDex.Wpf.Controls;component/Resources/2d_drafting_icon16.ico", UriKind.RelativeOrAbsolute));
            _designDataAndExchange = new BitmapImage(new Uri("pack://application:,,,/GarveDex.Wpf.Controls;component/Resources/data_managament_icon16.ico", UriKind.RelativeOrAbsolute));
            _platforms = new BitmapImage(new Uri("pack://application:,,,/GarveDex.Wpf.Controls;component/Resources/default_icon16.ico", UriKind.RelativeOrAbsolute));
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
            => _converter ?? (_converter = new MainWindowIconProvider());

        /// <summary>
        /// Returns the default icon and, when <paramref name="value"/> is a
        /// <c>Window</c>, sets it as that window's <c>Icon</c>.
        /// </summary>
        public object? Convert(object? value = null, Type? targetType = null, object? parameter = null, CultureInfo? culture = null)
        {
            // Any exception while assigning the icon is swallowed, and the method then returns the
            // incoming value instead of the icon, so a failing window assignment yields the window
            // itself as the result.
            try
            {
                var icon = _default;
                if (value is System.Windows.Window window)
                {
                    window.Icon = icon;
                }
                return icon;
            }
            catch (System.Exception)
            {
            }

            return value;
        }

        /// <summary>
        /// Not supported — this converter is one-way (icon → consumer).
        /// </summary>
        public object ConvertBack(object? value, Type? targetType, object? parameter, CultureInfo? culture)
            => throw new System.NotSupportedException(
                $"{nameof(MainWindowIconProvider)} is one-way (icon → consumer). ConvertBack is not supported.");

        /// <summary>
        /// Creates a new BitmapImage on each call rather than reusing the instance fields, so it
        /// does not depend on ProvideValue or a converter instance having been created.
        /// </summary>
        public static System.Drawing.Icon GetIcon()
            => ImageUtils.ToIcon16(new BitmapImage(new Uri("pack://application:,,,/GarveDex.Wpf.Controls;component/Resources/default_icon16.ico", UriKind.RelativeOrAbsolute)));
    }
}
