using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.LayeredConfigs;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel;
using GarveDex.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using GarveDex.Revit.FramingExtensions4D.Classes.Mark;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;
using GarveDex.Revit.FramingExtensions4D.Forms.RP;
using GarveDex.Utilities.AppDomainUtils;
using GarveDex.Wpf.Extensions.ObservableCollections;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations
{
    /// <summary>
    /// A named opening configuration: how the openings of one kind (window, door, ...) of a framing configuration
    /// are framed. Kept as an XML file in the folder of its framing configuration.
    /// </summary>
    public class FrameInfoOpeningConfig : IXmlConfigurationBase
    {
        public string GUID { get; set; } = Guid.NewGuid().ToString();

        public string ConfigurationName { get; set; }

        public bool IsValid { get; set; } = true;

        public bool IsPedefinedConfig { get; set; }

        public ConfigurationType CT { get; set; }

        public BearingType FrameHostBearingType { get; set; }

        public WallOpeningType OpeningType { get; set; }

        public StructuralMaterialType MeterialType { get; set; }

        /// <summary>The blocks (custom connections) that frame the opening, one for each of its elements.</summary>
        public CustomConnectionBase King { get; set; } = new CustomConnectionBase();

        public CustomConnectionBase Trimmer { get; set; } = new CustomConnectionBase();

        public CustomConnectionBase Header { get; set; } = new CustomConnectionBase();

        public CustomConnectionBase Sill { get; set; } = new CustomConnectionBase();

        public CustomConnectionBase TopCripple { get; set; } = new CustomConnectionBase();

        public CustomConnectionBase BottomCripple { get; set; } = new CustomConnectionBase();

        /// <summary>One row for each element's block, named by the element's stud type; the dialog's tabs edit them.</summary>
        [XmlIgnore]
        public ObservableCollectionEx<RuleParameterExtended> RuleParameters { get; private set; } = new ObservableCollectionEx<RuleParameterExtended>();

        private IEnumerable<KeyValuePair<StudType, CustomConnectionBase>> GetElementBlocks() => new Dictionary<StudType, CustomConnectionBase>
        {
            { StudType.KingStud, King }, { StudType.TrimmerStud, Trimmer }, { StudType.HeaderStud, Header },
            { StudType.SillStud, Sill }, { StudType.TopCrippleStud, TopCripple }, { StudType.BottomCripleStud, BottomCripple }
        };

        public void CreateRuleParameters(Document doc, string lengthFormat, string space, ConfigurationType ct, StructuralMaterialType mt)
        {
            RuleParameters = new ObservableCollectionEx<RuleParameterExtended>();
            foreach (var element in GetElementBlocks())
                RuleParameters.Add(new RuleParameterExtended
                {
                    Name = element.Key.ToString(),
                    Caption = space + FramingLocalizationUtils.GetString("globalCaption" + element.Key),
                    ValueObject = element.Value
                });
        }

        /// <summary>Takes each element's block from its row; an element without a row keeps its block.</summary>
        public void UpdateFromRuleParameters(Document doc)
        {
            CustomConnectionBase Block(StudType studType, CustomConnectionBase block)
                => RuleParameters.FindParameter(studType.ToString())?.ValueObject as CustomConnectionBase ?? block;
            King = Block(StudType.KingStud, King);
            Trimmer = Block(StudType.TrimmerStud, Trimmer);
            Header = Block(StudType.HeaderStud, Header);
            Sill = Block(StudType.SillStud, Sill);
            TopCripple = Block(StudType.TopCrippleStud, TopCripple);
            BottomCripple = Block(StudType.BottomCripleStud, BottomCripple);
        }

        /// <summary>The folder of the opening configurations of a framing configuration.</summary>
        public static string GetPath(FrameConfigurationData confData)
            => Path.Combine(ConfigurationRepositoryPathUtils.GetPathToFramingConfigurations(), confData.ConfigurationName);

        public string GetFullPath(FrameConfigurationData confData, string configurationName = "")
            => GetFullPath(GetPath(confData), configurationName);

        /// <summary>The file of this configuration in the folder given, under the name given or its own.</summary>
        public string GetFullPath(string directory, string configurationName)
            => Path.Combine(directory, (string.IsNullOrWhiteSpace(configurationName) ? ConfigurationName : configurationName) + ".xml");

        /// <summary>Writes the configuration into its framing configuration's folder; a name given renames it first.</summary>
        public bool Persist(FrameConfigurationData confData, string configurationName = "")
        {
            if (!string.IsNullOrWhiteSpace(configurationName))
                ConfigurationName = configurationName;
            if (string.IsNullOrWhiteSpace(ConfigurationName))
                return false;
            try
            {
                Directory.CreateDirectory(GetPath(confData));
                ApplicationData.SerializeXmlWithPath(this, GetFullPath(confData));
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// The opening configuration of that name in the framing configuration's folder; null when there is none.
        /// No backup copy is written, so there is none to fall back on.
        /// </summary>
        public static FrameInfoOpeningConfig Get(FrameConfigurationData confData, string configurationName, bool ignoreBackup = true)
            => ApplicationData.DeserializeXmlFromPath(typeof(FrameInfoOpeningConfig),
                Path.Combine(GetPath(confData), configurationName + ".xml")) as FrameInfoOpeningConfig;

        /// <summary>
        /// Whether every type that the configuration names is in the project; the configuration names none of its own
        /// yet, so it is valid for any material.
        /// </summary>
        public bool IsAllOpeningTypesValid(StructuralMaterialType materialType, BeamTypesCahce beamCache, string path) => true;

        /// <summary>Called once the configuration is read; it holds nothing that needs linking after reading.</summary>
        public void OnOpeningConfigurationDeserialized()
        {
        }
    }
}
