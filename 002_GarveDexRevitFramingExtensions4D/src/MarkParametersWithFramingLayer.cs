using GarveDex.Revit.FramingExtensions4D.Classes.Mark;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;

/// <summary>
/// Class which contain mark parameter that has taken into account also framing layer parameter
/// from familly instance, where is stored type of framing
/// </summary>
public class MarkParametersWithFramingLayer : MarkParameters
{
    #region  props
    /// <summary>
    /// Property that represent type of framing, which is retrieved from family instance parameter
    /// </summary>
    public string Framing { get; set; }

    /// <summary>
    /// Property that represent framing layer, where this framing is located and which also influence the name property
    /// which is setted for family instance mark
    /// </summary>
    public string FramingLayer { get; set; } = "";

    #endregion

    #region constructors

    /// <summary>
    /// Constructor
    /// </summary>
    public MarkParametersWithFramingLayer()
    {
    }

    #endregion

    #region methods

    /// <summary>
    /// Apply markup parameters to element
    /// </summary>
    /// <param name="element"></param>
    /// <param name="applyFmWoodGrade"></param>
    public new void Apply(Element element, bool applyFmWoodGrade = false)
    {
        FramingParameterUtils.SetParameterValue(element, "Framing", Framing);
        FramingParameterUtils.SetParameterValue(element, "Framing Layer", FramingLayer);
        base.Apply(element, applyFmWoodGrade);
    }
    #endregion
}
