/*
 * Picks a grid line brush from the theme for a multi-binding. Only when the SMART_WALLS global
 * flag is set is the first bound value's text parsed as a LinkValidity and mapped to a brush. A
 * failed parse, an unmatched member or any exception falls back to GridLineForeground04.
 */
namespace GarveDex.Revit.FramingExtensions4D.Forms.Converters;

using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;
using Ac.Revit.Framing4D.UI.ViewModels.FrameHostTypes;
using Wpf.Styles;


/// <summary>
/// Maps a link validity value to a grid line brush.
/// </summary>
public class BoolToColor : MarkupExtension, IMultiValueConverter
{
    #region Methods

    public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
    {
        try
        {
            var boolNotValue = values[0];
            if (GLOBAL_STATE.SMART_WALLS)
            {
                var hostObjs = LinkValidity.Valid;
                // If the text does not parse, the switch is never reached. A null first value
                // throws on ToString and the exception is swallowed. Both cases end in the
                // fallback brush.
                if (Enum.TryParse(boolNotValue.ToString(), out hostObjs))
                {
                    switch (hostObjs)
                    {
                        case LinkValidity.Valid:
                            return Theme.GetResource(ThemeResourceKey.GridLineForeground06);
                        case LinkValidity.AlowedNotWalid:
                            return Theme.GetResource(ThemeResourceKey.gridLineForeground0804);
                    }
                }
            }
        }
        catch
        {
        }

        return Theme.GetResource(ThemeResourceKey.GridLineForeground04);
    }

    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
    {
        throw new NotSupportedException("Not implemented");
    }

    public override object ProvideValue(IServiceProvider serviceProvider) => this;

    #endregion
}
