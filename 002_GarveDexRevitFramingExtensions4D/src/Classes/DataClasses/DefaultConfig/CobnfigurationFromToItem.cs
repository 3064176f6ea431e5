using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Autodesk.Revit.DB.Structure;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.VM;
using GarveDex.Wpf.Extensions.Base;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    /// <summary>
    /// One size range of ConfigurationRanges: openings from From up to To (internal units) take the opening
    /// configuration that ConfigurationGUID names. Only From, To, ConfigurationGUID and IsLinkWithConfiguration are
    /// written to XML.
    /// </summary>
    public class CobnfigurationFromToItem : BindableBase
    {
        private double _from;
        private double _to;
        private bool _isSelected;
        private bool _isLinkWithConfiguration;

        public CobnfigurationFromToItem()
        {
        }

        public CobnfigurationFromToItem(double from, double to)
        {
            _from = from;
            _to = to;
        }

        public double From
        {
            get => _from;
            set => SetProperty(ref _from, value);
        }

        public double To
        {
            get => _to;
            set => SetProperty(ref _to, value);
        }

        public GuidAndName ConfigurationGUID { get; set; } = GetNoneConfig();

        public bool IsLinkWithConfiguration
        {
            get => _isLinkWithConfiguration;
            set => SetProperty(ref _isLinkWithConfiguration, value);
        }

        [XmlIgnore]
        public bool IsSelected
        {
            get => _isSelected;
            set => SetProperty(ref _isSelected, value);
        }

        /// <summary>The configurations the range may name, the None entry among them.</summary>
        [XmlIgnore]
        public List<GuidAndName> AllTemplates { get; private set; }

        public void SetAllTemplates(List<GuidAndName> allTemplates) => AllTemplates = allTemplates;

        /// <summary>Whether an opening of that size falls in the range (From included, To not).</summary>
        public bool Contains(double size) => size >= From && size < To;

        /// <summary>The entry that names no configuration: an opening in its range keeps its own settings.</summary>
        public static GuidAndName GetNoneConfig() => new GuidAndName("-1", FramingLocalizationUtils.GetString("globalCaptionNone"));

        /// <summary>
        /// The opening configurations saved in the framing configuration's folder (FrameInfoOpeningConfig.Persist),
        /// each marked valid where the types it names are in the project.
        /// </summary>
        public static List<FrameInfoOpeningConfig> GetAllDimensioningConfigsFull(FrameConfigurationData confData,
            StructuralMaterialType mt, BeamTypesCahce beamCache, string typesFilterPath, bool refreshCache)
        {
            var folder = FrameInfoOpeningConfig.GetPath(confData);
            if (!Directory.Exists(folder))
                return new List<FrameInfoOpeningConfig>();
            var configs = Directory.GetFiles(folder, "*.xml").OrderBy(x => x)
                .Select(x => FrameInfoOpeningConfig.Get(confData, Path.GetFileNameWithoutExtension(x)))
                .Where(x => x != null).ToList();
            configs.ForEach(x => x.IsValid = x.IsAllOpeningTypesValid(mt, beamCache, typesFilterPath));
            return configs;
        }
    }
}
