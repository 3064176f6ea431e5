using System.Collections.Generic;
using System.Linq;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;
using GarveDex.Revit.FramingExtensions4D.Frame.Layers;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Mark
{
    /// <summary>
    /// The mark parameters that a configuration type writes on its framing members: one row a stud type, named
    /// by the stud type, shown in the marks grid. The layer of the host link is written as the members' framing layer.
    /// </summary>
    public class MarkConfig
    {
        private readonly Dictionary<StudType, StudMarkParameters> _byStudType = new Dictionary<StudType, StudMarkParameters>();

        public ConfigurationType ConfigurationType { get; private set; }

        public FrameLayerType FrameLinkInfoLayerType { get; set; } = FrameLayerType.Frame;

        /// <summary>
        /// The rows themselves, so that an edit in the grid is what GetMarkParameters hands on.
        /// </summary>
        public List<StudMarkParameters> StudsMarkParameters => _byStudType.Values.ToList();

        public static MarkConfig GetConfig(ConfigurationType ct)
        {
            var config = new MarkConfig { ConfigurationType = ct };
            foreach (var st in System.Enum.GetValues(typeof(StudType)).Cast<StudType>().Where(x => x != StudType.INVALID))
            {
                var name = st.GetDescription();
                config._byStudType[st] = new StudMarkParameters
                {
                    FramingMember = name,
                    FramingMemberType = name,
                    ConfigurationType = ct,
                };
            }
            return config;
        }

        /// <summary>
        /// A copy of the stud type's row with the framing host and layer of now; null for a stud type without a row.
        /// </summary>
        public StudMarkParameters GetMarkParameters(StudType st)
        {
            if (!_byStudType.TryGetValue(st, out var row))
                return null;
            var layer = FrameLinkInfoLayerType.GetDescription();
            return new StudMarkParameters
            {
                FramingMember = row.FramingMember,
                FramingMemberDescription = row.FramingMemberDescription,
                FramingMemberType = row.FramingMemberType,
                FramingMemberMark = row.FramingMemberMark,
                Framing = GLOBAL_STATE.GetToolFrameHostString(),
                FramingLayer = layer,
                FrameHostLinkFramingType = layer,
                CncConfiguration = row.CncConfiguration,
                ConfigurationType = row.ConfigurationType,
                AdditionalData = new Dictionary<string, string>(row.AdditionalData),
            };
        }
    }
}
