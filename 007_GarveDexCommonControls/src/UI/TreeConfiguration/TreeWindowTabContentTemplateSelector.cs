/*
 * Chooses the content template for each tab by looking up a resource whose key is the tab
 * provider's TAG, searching from the container upward. Any of the following falls back to
 * DefaultTemplate, which may itself be null: items that are not tab providers, containers that are
 * not FrameworkElements, missing keys, resources that are not DataTemplates, or lookup errors.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Diagnostics.CodeAnalysis;
using GarveDex.CommonControls.UI.TreeConfiguration.Classes;
using GarveDex.CommonControls.UI.TreeConfiguration.Classes.Interfaces;

namespace GarveDex.CommonControls.UI.TreeConfiguration
{
    public class TreeWindowTabContentTemplateSelector : DataTemplateSelector
    {
        public DataTemplate DefaultTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            try
            {
                ITreeViewTabProvider tab = item as ITreeViewTabProvider;
                if (tab != null)
                {
                    FrameworkElement element = container as FrameworkElement;
                    if (element != null)
                    {
                        // TryFindResource returns null rather than throwing when the key is
                        // absent.
                        DataTemplate template = element.TryFindResource(tab.TAG) as DataTemplate;
                        if (template != null)
                        {
                            
                            return template;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            return DefaultTemplate;
        }
    }
}
