using System.Collections.Generic;
using System.Linq;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model
{
    /// <summary>
    /// A custom connection (a block of frame elements placed by its own definition) that settings and frames hold.
    /// </summary>
    public class CustomConnectionBase
    {
        public CustomConnectionDefinition Definition { get; set; } = new CustomConnectionDefinition();

        /// <summary>The type the connection's beams take in place of their own (the configuration's common type); none when null.</summary>
        public string OverrideTypeUID { get; set; }

        public bool OverrideDepthByCore { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool IsOverrideReadOnly { get; set; }

        /// <summary>
        /// True when the definition places at least one beam.
        /// </summary>
        public bool HasDefinedBeams()
        {
            return Definition?.Items != null
                   && Definition.Items.Any(x => x.JoinItemDefinition != null && x.JoinItemDefinition.Count > 0);
        }
    }

    /// <summary>
    /// The items a custom connection places.
    /// </summary>
    public class CustomConnectionDefinition
    {
        public List<CustomJoinItem> Items { get; set; } = new List<CustomJoinItem>();

        /// <summary>The number of beams that the items place.</summary>
        public int GetTotalBeamCount() => Items?.Where(x => x.JoinItemDefinition != null).Sum(x => x.JoinItemDefinition.Count) ?? 0;
    }

    public class CustomJoinItem
    {
        public JoinItemDefinition JoinItemDefinition { get; set; }
    }

    /// <summary>
    /// How many beams of one item the connection places, and the width each takes along the frame.
    /// </summary>
    public class JoinItemDefinition
    {
        public int Count { get; set; }

        public double Width { get; set; }
    }
}
