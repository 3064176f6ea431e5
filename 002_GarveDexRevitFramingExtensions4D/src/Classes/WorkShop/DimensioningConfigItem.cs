using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.VM;

namespace GarveDex.Revit.FramingExtensions4D.Classes.WorkShop
{
    /// <summary>
    /// The dimensioning configuration of an assembly view: DimensioningGUID names the chosen
    /// entry of AllTemplates. Only DimensioningGUID is written to XML.
    /// </summary>
    public class DimensioningConfigItem
    {
        public GuidAndName DimensioningGUID { get; set; } = new GuidAndName("-1", "-1");

        [XmlIgnore]
        public List<GuidAndName> AllTemplates { get; set; } = new List<GuidAndName>();

        public void SetAllTemplates(List<GuidAndName> allTemplates)
        {
            AllTemplates = allTemplates ?? new List<GuidAndName>();
        }

        /// <summary>
        /// The smart assemblies' dimensioning configurations of the document, as guid and name.
        /// </summary>
        public static List<GuidAndName> GetAllDimensioningConfigs(Document doc)
        {
            return SmartAssembliesCache.GetAllDimensioningConfigsFull(doc).Select(x => new GuidAndName(x.GUID, x.ConfigurationName)).ToList();
        }
    }
}
