/*
 * Extension helpers over observable collections of rule parameters. They find parameters by name
 * or prefix, read a typed value back with a fallback, and set read-only state, visibility or value
 * text by name, doing nothing when the name is absent. Every by-name helper goes through
 * FindParameter, so matching is exact and case-sensitive, and the first of several same-named
 * parameters wins. SetPropertyChangedEventHandler attaches one handler to a collection and
 * descends into nested groups and two-column groups.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Autodesk.Revit.DB;
using GarveDex.Wpf.Extensions.ObservableCollections;

namespace GarveDex.Revit.FramingExtensions4D.Forms.RP;

public static class ObservableRuleParametersExtensions
{
    /// <summary>
    /// Recursion reaches any depth, because a group's GroupParameters goes through this same
    /// method. A failure inside one group is swallowed, and the loop moves on to the next item.
    /// </summary>
    public static void SetPropertyChangedEventHandler<T>(this ObservableCollectionEx<T> collection, PropertyChangedEventHandler handler)
        where T : INotifyPropertyChanged
    {
        collection.SetPropertyChanged(handler);
        foreach (var item in collection)
        {
            if (item is RuleParameterGroup)
            {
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
    public static RuleParameterExtended FindParameter(this ObservableCollectionEx<RuleParameterExtended> collection, string name)
        => collection.FirstOrDefault(x => x.Name == name);

    /// <summary>
    /// Returns -1 when no parameter has the name.
    /// </summary>
    public static int GetIndexOfParameter(this ObservableCollectionEx<RuleParameterExtended> collection, string name)
        => collection.IndexOf(collection.FindParameter(name));

    /// <summary>
    /// StartsWith(string) compares with the current culture, and parameters with null names are
    /// skipped. The result is copied into a list, so later edits to the collection don't change it.
    /// </summary>
    public static IEnumerable<RuleParameterExtended> FindParameterStartingWith(this ObservableCollectionEx<RuleParameterExtended> collection, string prefix)
        => collection.Where(x => x.Name != null && x.Name.StartsWith(prefix)).ToList();

    /// <summary>The parameter's value; the value given where the collection has no such parameter.</summary>
    public static bool UpdateBoolean(this ObservableCollectionEx<RuleParameterExtended> collection, string name, bool value)
        => collection.FindParameter(name)?.GetValueBoolean() ?? value;

    /// <summary>
    /// value is both the result when the name is missing and the fallback when the parameter's text
    /// fails the length conversion; an unparsable entry returns value unchanged.
    /// </summary>
    public static double UpdateDoubleLength(this ObservableCollectionEx<RuleParameterExtended> collection, string name, Document doc, double value)
        => collection.FindParameter(name)?.GetLenghtValueDoubleFromDoubleOfFractional(doc, value) ?? value;

    /// <summary>The enum member the parameter names; the value given where there is none or it names no member.</summary>
    public static T UpdateEnum<T>(this ObservableCollectionEx<RuleParameterExtended> collection, string name, T value) where T : struct
        => Enum.TryParse(collection.FindParameter(name)?.GetValueString(), out T result) ? result : value;

    /// <summary>
    /// The assignment goes through the notifying ReadOnly setter, so bound controls update.
    /// </summary>
    public static void SetReadOnlyForParameter(this ObservableCollectionEx<RuleParameterExtended> collection, string name, bool readOnly)
    {
        var parameter = collection.FindParameter(name);
        if (parameter != null)
            parameter.ReadOnly = readOnly;
    }

    public static void SetVisibilityForParameter(this ObservableCollectionEx<RuleParameterExtended> collection, string name, bool isVisible)
    {
        var parameter = collection.FindParameter(name);
        if (parameter != null)
            parameter.IsVisible = isVisible;
    }

    public static void SetValueStringForParameter(this ObservableCollectionEx<RuleParameterExtended> collection, string name, string value)
    {
        var parameter = collection.FindParameter(name);
        if (parameter != null)
            parameter.ValueString = value;
    }
}
