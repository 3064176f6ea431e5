/*
 * Holds the identity and classification of one framing configuration: GUID, name, configuration
 * type, bearing type and opening type, plus two values kept out of XML. The parameterless
 * constructor lets the XML serializer build instances, and the other sets every serialized value
 * and the join type in one call.
 */
using System.Xml.Serialization;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel;
using GarveDex.Repository.Configuration;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;

public class FrameConfigurationData
{
    public string ConfigurationGUID { get; set; } = "";

    public string ConfigurationName { get; set; } = "";
    public ConfigurationType CT { get; set; }
    public BearingType BearingTypeOf { get; set; }

    public WallOpeningType OpeningType { get; set; }
    /// <summary>
    /// Not written to XML, so it stays null after deserialization until other code sets it.
    /// </summary>
    [XmlIgnore]
    public ConfigurationNameAndGuid CommonOpeningConfig { get; set; }

    /// <summary>
    /// Also not serialized, so a deserialized instance reads Invalid here until it is set again.
    /// </summary>
    [XmlIgnore]
    public OpeningOpeningJoinType OpeningToOpeningJoinType { get; set; } =
      OpeningOpeningJoinType.Invalid;

    public FrameConfigurationData()
    {

    }

    public FrameConfigurationData(string configurationGUID, string confName,
      ConfigurationType confType, BearingType bearingType,
      WallOpeningType openingsType = WallOpeningType.Window,
      OpeningOpeningJoinType openingToOpeningJoinType = OpeningOpeningJoinType.Invalid)
    {
      ConfigurationGUID = configurationGUID;
      ConfigurationName = confName;
      CT = confType;
      BearingTypeOf = bearingType;
      OpeningType = openingsType;
      OpeningToOpeningJoinType = openingToOpeningJoinType;
    }
}
