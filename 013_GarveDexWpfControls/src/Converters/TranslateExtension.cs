/*
 * Markup extension that returns a localized string when the markup loads: it looks up Key, passing
 * DefaultValue as a fallback when one is set, appends Postfix and optionally upper-cases the
 * result.
 */
using System;
using System.Text;
using System.Windows.Markup;
using Ac.Mui;

namespace GarveDex.Wpf.Controls.Converters;
public class TranslateExtension : MarkupExtension
{
    private string _key;
    private string _defaultValue;

    [ConstructorArgument("defaultValue")]
    public string DefaultValue
    {
        get { return _defaultValue; }
        set { _defaultValue = value; }
    }
    private string _postfix = "";

    public TranslateExtension() { }

    public TranslateExtension(string key, string defaultValue)
    {
        _key = key;
        _defaultValue = defaultValue;
    }

    [ConstructorArgument("key")]
    public string Key
    {
        get { return _key; }
        set { _key = value; }
    }

    [ConstructorArgument("postfix")]
    public string Postfix
    {
        get { return _postfix; }
        set { _postfix = value; }
    }

    public bool ToUpper { get; set; }

    public override object ProvideValue(IServiceProvider serviceProvider)
    {
        // Postfix is appended after the lookup, so it is never translated: with postfix ":" the
        // result is the looked-up text plus ":". ToUpper then applies to the postfix too, using
        // the current culture.
        var translated = _defaultValue != null ? Localization.GetString(_key, _defaultValue) + _postfix : Localization.GetString(_key) + _postfix;
        if (ToUpper)
        {
            translated = translated.ToUpper();
        }
        return translated;
    }
}
