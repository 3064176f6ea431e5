using System.Xml.Serialization;
using GarveDex.Wpf.Extensions.Base;

namespace GarveDex.Revit.FramingExtensions4D.Forms.PartConfiguration.View
{
    /// <summary>
    /// A group of settings shown under one caption in a configuration tab. DisplayImage and DisplayImageSecondary name
    /// the 2D and 3D pictures the tab shows while the pointer is over the group.
    /// </summary>
    public class UiGroupCaption : BindableBase
    {
        [XmlIgnore]
        public string DisplayImage { get; set; }

        [XmlIgnore]
        public string DisplayImageSecondary { get; set; }
    }
}
