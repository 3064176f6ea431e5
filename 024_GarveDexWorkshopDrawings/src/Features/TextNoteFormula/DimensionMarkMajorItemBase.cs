/*
 * Describes one selectable list entry: a DimensionMarkMajorItemType with free Prefix and Suffix
 * text. DisplayName is taken from GetCaption, and the two selection flags are left out of XML.
 */
using System.Xml.Serialization;

namespace GarveDex.WorkshopDrawings.Features.TextNoteFormula
{
    public class DimensionMarkMajorItemBase : Wpf.Extensions.Base.BindableBase, CommonControls.Interfaces.Dimensions.ISelectableItemBetweenAvailableAndSelected
    {
        public string Prefix { get; set; }

        public string Suffix { get; set; }

        public DimensionMarkMajorItemType Parameter;

        [XmlIgnore]
        public bool IsSelected { get; set; }

        [XmlIgnore]
        public bool IsSelectedSelected { get; set; }

        public string DisplayName => this.Parameter.GetCaption();

        private string _displayName = "";

        /// <summary>
        /// Written as the standard xml:space attribute with the value preserve, so XML readers keep
        /// leading or trailing spaces in Prefix and Suffix.
        /// </summary>
        [XmlAttribute(AttributeName = "xml:space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
    }
}
