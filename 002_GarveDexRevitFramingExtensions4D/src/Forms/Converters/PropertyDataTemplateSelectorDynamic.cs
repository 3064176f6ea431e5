/*
 * Defers the choice to a PropertyDataTemplateSelector found at selection time under the resource
 * key "templateSelector", looked up from the container up through its resource scopes. Returns
 * null when no such selector is found or the lookup throws.
 */
using System.Windows;
using System.Windows.Controls;

namespace GarveDex.Revit.FramingExtensions4D.Forms.Converters
{
    public class PropertyDataTemplateSelectorDynamic : DataTemplateSelector
    {

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            try
            {

                if (container is FrameworkElement presenter)
                {
                    // FindResource throws when the key is missing, and the catch turns that into a
                    // null template.
                    var selector = presenter.FindResource("templateSelector") as PropertyDataTemplateSelector;
                    if (selector != null)
                    {
                        return selector.SelectTemplate(item, container);
                    }
                }

            }
            catch
            {
            }
            return null;

        }
    }
}
