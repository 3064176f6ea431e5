/*
 * A XAML markup extension that builds Prefix plus localized text plus Postfix, as
 * TranslateExtension does, but looks the key up through SmartDetailsLocalizationUtils. A null or
 * empty DefaultValue is passed to the lookup as an empty string.
 */
using System;
using System.Windows.Markup;
using GarveDex.Revit.FramingExtensions4D.Forms.SmartDetails.Resources;

namespace GarveDex.Revit.FramingExtensions4D.Forms.Converters;

public class SmartDetailsAndMepTranslationExtension : TranslateExtension
{

    public SmartDetailsAndMepTranslationExtension()
    {

    }
    public SmartDetailsAndMepTranslationExtension(string key, string defaultValue) : base(key, defaultValue)
    {

    }

    public override object ProvideValue(IServiceProvider serviceProvider)
    {
        if (!(string.IsNullOrEmpty(DefaultValue)))
        {
            return Prefix + SmartDetailsLocalizationUtils.GetString(Key, DefaultValue) + Postfix;
        }
        else
        {
            return Prefix + SmartDetailsLocalizationUtils.GetString(Key, "") + Postfix;
        }
    }
}
