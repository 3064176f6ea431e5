using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.VM;

namespace GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags
{
    /// <summary>
    /// The tagging choice of a view or tagging rule: TaggingGUID names the chosen entry of
    /// AllTemplates, "-1" none. Only TaggingGUID is written to XML.
    /// </summary>
    public class TaggingConfigItem
    {
        public GuidAndName TaggingGUID { get; set; } = new GuidAndName("-1", "-1");

        [XmlIgnore]
        public List<GuidAndName> AllTemplates { get; set; } = new List<GuidAndName>();

        /// <summary>
        /// Sets the choices and takes the chosen entry's current name from them.
        /// </summary>
        public void SetTaggingConfigurations(List<GuidAndName> allTemplates)
        {
            AllTemplates = allTemplates ?? new List<GuidAndName>();
            GuidAndName chosen = AllTemplates.FirstOrDefault(x => x.GUID == TaggingGUID?.GUID);
            if (chosen != null)
            {
                TaggingGUID.Name = chosen.Name;
            }
        }

        /// <summary>
        /// A chosen entry that the choices of this document do not hold is set back to none.
        /// </summary>
        public void SetAndCheckIfTagFamilyIdMismatchOnDocument()
        {
            if (TaggingGUID == null)
            {
                TaggingGUID = new GuidAndName("-1", "-1");
            }
            else if (TaggingGUID.GUID != "-1" && AllTemplates.All(x => x.GUID != TaggingGUID.GUID))
            {
                TaggingGUID.GUID = "-1";
            }
        }
    }
}
