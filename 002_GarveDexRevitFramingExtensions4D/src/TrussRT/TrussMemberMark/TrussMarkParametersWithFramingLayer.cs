/*
 * Adds a truss member type to the base mark parameters and exposes its localized caption, which
 * XML serialization skips.
 */
using Autodesk.Revit.DB.Structure;
using System.Xml.Serialization;

namespace GarveDex.Revit.FramingExtensions4D.TrussRT.TrussMemberMark {
    public class TrussMarkParametersWithFramingLayer : MarkParametersWithFramingLayer {
        public TrussMemberType TrussMember { get; set; }

        [XmlIgnore]
        public string DisplayName {
            get { return TrussMember.GetCaption(); }
        }
    }
}
