using System.ComponentModel;
using GarveDex.Wpf.Extensions.ObservableCollections;

namespace GarveDex.Revit.FramingExtensions4D.Forms.RP;

public static class ObservableRuleParametersExtensions
{
    /// <summary>
    /// Hands the handler to the collection, then recurses into nested groups and both columns of
    /// two-column groups. Other items get only the collection-level handler.
    /// </summary>
    public static void SetPropertyChangedEventHandler<T>(this ObservableCollectionEx<T> collection, PropertyChangedEventHandler handler)
        where T : INotifyPropertyChanged
    {
        collection.SetPropertyChanged(handler);
        foreach (var item in collection)
        {
            if (item is RuleParameterGroup)
            {
                // Failures are swallowed so the remaining items are still handled.
                try
                {
                    (item as RuleParameterGroup).GroupParameters.SetPropertyChangedEventHandler(handler);
                }
                catch
                {
                }

                continue;
            }

            if (item is RuleParametersTwoColumnsGroup)
            {
                try
                {
                    (item as RuleParametersTwoColumnsGroup).SetPropertyChangedEventHandler(handler);
                }
                catch
                {
                }
            }

        }
    }
}
