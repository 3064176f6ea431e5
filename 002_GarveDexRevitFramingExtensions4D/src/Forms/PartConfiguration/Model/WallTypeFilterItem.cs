/*
 * Represents one selectable wall type in a filter list; only the Guid is serialized, and the other
 * members are rebuilt at runtime.
 */
using Ac.Revit.Framing4D.UI.ViewModels;
using GarveDex.Wpf.Extensions.Base;

using System.Windows.Media.Imaging;
using System.Xml.Serialization;

namespace GarveDex.Revit.FramingExtensions4D.Forms.PartConfiguration.Model
{
    public class WallTypeFilterItem : BindableBase
    {
        private object _previewImage;

        [XmlIgnore] 
        public bool IsSelected { get; set; }

        [XmlIgnore]
        public HostObjAttributesInfoExtended SourceWallType { get; set; }

        [XmlIgnore]
        public BitmapSource PreviewImage
        {
            // Loads the preview lazily from the source wall type on the first read and caches it;
            // with no source it stays null and is tried again on the next read.
            get => (BitmapSource)(_previewImage ??= SourceWallType?.PreviewImage);
            set => SetProperty(ref _previewImage, value);
        }

        public string Guid { get; set; } = string.Empty;

        [XmlIgnore]
        public bool IsAllowedForSelection { get; set; } = true;

        [XmlIgnore]
        public string FamilyAndTypeName { get; set; } = string.Empty;
    }
}
