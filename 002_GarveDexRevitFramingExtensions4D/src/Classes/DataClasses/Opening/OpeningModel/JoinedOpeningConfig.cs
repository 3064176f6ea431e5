using System;
using System.IO;
using Autodesk.Revit.DB.Structure;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.LayeredConfigs;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.JoinedOpening;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using GarveDex.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel
{
    /// <summary>
    /// A named configuration of how two openings that stand side by side are framed where they join. Kept as an
    /// XML file in the joined openings folder of its framing configuration.
    /// </summary>
    public class JoinedOpeningConfig : IXmlConfigurationBase
    {
        public string GUID { get; set; } = Guid.NewGuid().ToString();

        public string ConfigurationName { get; set; }

        public bool IsValid { get; set; } = true;

        public OpeningOpeningJoinType JoinType { get; set; } = OpeningOpeningJoinType.Invalid;

        /// <summary>The block of the trimmers that stand between the two openings.</summary>
        public JoinedTrimmer Trimmer { get; set; } = new JoinedTrimmer();

        /// <summary>The block of the trimmers under the two openings' sills.</summary>
        public JoinedBottomTrimmer BottomTrimmer { get; set; } = new JoinedBottomTrimmer();

        /// <summary>The block of the cripples above the joined openings.</summary>
        public CustomConnectionBase CrippleSettings { get; set; } = new CustomConnectionBase();

        /// <summary>The folder of the joined opening configurations of a framing configuration, made if asked.</summary>
        public static string GetPath(FrameConfigurationData confData, bool createIfNotExist)
        {
            var path = Path.Combine(FrameInfoOpeningConfig.GetPath(confData), "Joined Openings");
            if (createIfNotExist)
                Directory.CreateDirectory(path);
            return path;
        }

        /// <summary>
        /// Whether every type that the configuration names is in the project; the configuration names none of its own
        /// yet, so it is valid for any material.
        /// </summary>
        public bool IsAllOpeningTypesValid(StructuralMaterialType materialType, BeamTypesCahce beamCache, TypesFilter typesFilter) => true;
    }
}
