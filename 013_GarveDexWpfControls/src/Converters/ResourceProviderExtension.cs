/*
 * Markup extension that returns a shared resource looked up by key, throwing ArgumentNullException
 * when the key is null or empty.
 */
using System;
using System.Windows.Markup;

namespace GarveDex.Wpf.Controls.Converters;

public class ResourceProviderExtension : MarkupExtension
{
    /// <summary>
    /// Set by the constructor argument or as a property.
    /// </summary>
    public string ResourceKey { get; set; }

    public ResourceProviderExtension() { }

    public ResourceProviderExtension(string resourceKey)
    {
        ResourceKey = resourceKey;
    }

    public override object ProvideValue(IServiceProvider serviceProvider)
    {
        if (string.IsNullOrEmpty(ResourceKey))
        {
            throw new ArgumentNullException(nameof(ResourceKey));
        }

        return SharedResources.GetResource(ResourceKey);
    }
}
