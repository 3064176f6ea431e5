/*
 * Splits a block of settings into two RuleParameterGroup columns that share this group's name and
 * caption and are marked DoubleColumn. Callers add rules to ColumnOne or ColumnTwo directly.
 */
using System.ComponentModel;
using GarveDex.Wpf.Extensions.ObservableCollections;

namespace GarveDex.Revit.FramingExtensions4D.Forms.RP;

public class RuleParametersTwoColumnsGroup : RuleParameterExtended, ISetPropertyChangedEventHandler
{
    public RuleParameterGroup ColumnOne { get; set; }
    public RuleParameterGroup ColumnTwo { get; set; }
    public RuleParametersTwoColumnsGroup(string name, string caption)
    {
        Name = name;
        Caption = caption;
        ColumnOne = new RuleParameterGroup(name, caption) { RuleParameterType = RuleParameterType.DoubleColumn };
        ColumnTwo = new RuleParameterGroup(name, caption) { RuleParameterType = RuleParameterType.DoubleColumn };
        ToolTipDescription = "TwoColumnsRuleParameters";
    }

    /// <summary>
    /// Attaches the handler to the children of both columns; null-conditional access skips a column
    /// or collection that has been set to null.
    /// </summary>
    public void SetPropertyChangedEventHandler(PropertyChangedEventHandler handler)
    {
        ColumnOne?.GroupParameters?.SetPropertyChangedEventHandler(handler);
        ColumnTwo?.GroupParameters?.SetPropertyChangedEventHandler(handler);
    }
}
