/*
 * A parameter that holds child parameters in its own observable collection, also exposed as
 * ValueObject, so settings can be nested under one heading.
 */
using System.ComponentModel;
using GarveDex.Wpf.Extensions.ObservableCollections;

namespace GarveDex.Revit.FramingExtensions4D.Forms.RP
{
  public class RuleParameterGroup : RuleParameterExtended , ISetPropertyChangedEventHandler
  {
    public ObservableCollectionEx<RuleParameterExtended> GroupParameters { get; set; }
    public RuleParameterGroup(string name, string caption)
    {
      Name = name;
      Caption = caption;
      GroupParameters = new ObservableCollectionEx<RuleParameterExtended>();
      ToolTipDescription = "Black";
      ValueObject = GroupParameters;
    }

    /// <summary>
    /// Null rules are dropped; duplicates are not checked.
    /// </summary>
    public void Add(RuleParameterExtended rule)
    {
      if(rule != null)
        GroupParameters.Add(rule);
    }

    /// <summary>
    /// Exceptions from wiring the handler are swallowed.
    /// </summary>
    public void SetPropertyChangedEventHandler(PropertyChangedEventHandler handler)
    {
      try
      {
        GroupParameters.SetPropertyChangedEventHandler(handler);
      }
      catch {}
    }
  }
}
