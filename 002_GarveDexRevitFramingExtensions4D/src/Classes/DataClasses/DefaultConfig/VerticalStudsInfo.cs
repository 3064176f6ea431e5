using System.Xml.Serialization;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    /// <summary>
    /// The vertical studs of a framing configuration: their type, and how they are spaced along the frame.
    /// </summary>
    public partial class VerticalStudsInfo : RuleParameterTypeInfoBase
    {
        public VerticalStudsInfo()
        {
            GroupName = nameof(VerticalStudsInfo);
        }

        public SpacingType StudSpacingType { get; set; }

        public SpacingType FirstStudSpacingType { get; set; }

        /// <summary>The spacing between studs.</summary>
        public double Spacing { get; set; }

        /// <summary>The distance of the first stud from the start.</summary>
        public double SPLM { get; set; }

        /// <summary>The offset of the first stud at the left end.</summary>
        public double DGL1 { get; set; }

        /// <summary>The offset of the first stud at the right end.</summary>
        public double DGR1 { get; set; }

        public bool SameStartEndOffset { get; set; }

        /// <summary>The framing types that the configuration's material offers, for the noggings' type lists.</summary>
        [XmlIgnore]
        public BeamTypesCahce MaterialClassTypes { get; set; }
    }
}
