using System;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.LayeredConfigs;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Details
{
    /// <summary>
    /// A named configuration of the details of a frame: the details and the vertical holes on its plates, the details
    /// on its studs and its additional details, each a tab with the tabs added after it.
    /// </summary>
    public class FrameDetailsConfiguration : IXmlConfigurationBase
    {
        public string GUID { get; set; } = Guid.NewGuid().ToString();

        public string ConfigurationName { get; set; }

        public bool IsValid { get; set; } = true;

        public VerticalHolesElementInfo DetailsOnPlates { get; set; } = new VerticalHolesElementInfo();

        public VerticalHolesElementInfo HolesOnPlates { get; set; } = new VerticalHolesElementInfo();

        public VerticalHolesElementInfo DetailsOnStud { get; set; } = new VerticalHolesElementInfo();

        public AdditionalDetails.AdditionalDetails AdditionalDetails { get; set; } = new AdditionalDetails.AdditionalDetails();
    }
}
