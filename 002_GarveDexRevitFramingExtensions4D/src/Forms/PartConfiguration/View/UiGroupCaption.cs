using System.Xml.Serialization;
using GarveDex.Wpf.Extensions.Base;

namespace GarveDex.Revit.FramingExtensions4D.Forms.PartConfiguration.View
{
    /// <summary>
    /// A group of settings shown under one caption in a configuration tab, and hidden when it does not apply.
    /// DisplayImage and DisplayImageSecondary name the 2D and 3D pictures the tab shows while the pointer is over it.
    /// </summary>
    public class UiGroupCaption : BindableBase
    {
        private bool _isVisible = true;

        [XmlIgnore]
        public string DisplayName { get; set; }

        [XmlIgnore]
        public bool IsVisible
        {
            get => _isVisible;
            set => SetProperty(ref _isVisible, value);
        }

        [XmlIgnore]
        public string DisplayImage { get; set; }

        [XmlIgnore]
        public string DisplayImageSecondary { get; set; }
    }
}
