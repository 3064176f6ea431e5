/*
 * Wraps a Revit host object type for binding, adding a lazily fetched preview image and a flag for
 * whether curtain wall settings are shown. Of the members added here, only
 * CurtainWallCenterlineIsInCoreLayer is serialized; the host type, preview and visibility are
 * XML-ignored.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using GarveDex.ElementUtils.ElementTypeUtils;
using GarveDex.Revit.FramingExtensions4D.FrameHost.HostObjAttributes;
using Autodesk.Revit.DB;
using System.Xml.Serialization;

namespace Ac.Revit.Framing4D.UI.ViewModels
{
    public class HostObjAttributesInfoExtended : HostObjAttributesInfoBase
    {

        public HostObjAttributesInfoExtended() : base()
        {
        }
        [XmlIgnore]
        public HostObjAttributes  FrameHostType { get; set; }

        private object _previewImage;
        [XmlIgnore]
        public BitmapSource PreviewImage

        {
            get
            {

                // The cached preview is reused once a BitmapSource has been stored. A null or
                // non-BitmapSource result leaves the cache null, so the next get asks again, and
                // nothing is fetched while FrameHostType is null.
                if (_previewImage == null && FrameHostType != null)
                    _previewImage =(FrameHostType.GetPreviewImage(new System.Drawing.Size
                        (256, 256),
                        new System.Drawing.Size(32, 32))) as BitmapSource;
                    
                return _previewImage as BitmapSource;

            }
            set
            {
                _previewImage = value;
            }
        }

        [XmlIgnore]
        public Visibility IsCurtainWallSettingsVisible
        {
            get {
                // Visible only for a WallType whose Kind is Curtain; floor or roof types and basic
                // or stacked walls collapse the settings.
                if (FrameHostType is WallType type && type.Kind == WallKind.Curtain)
                {
                    return Visibility.Visible;
                }
                return Visibility.Collapsed;

            }
        }

        public bool CurtainWallCenterlineIsInCoreLayer { get; set; }

        public HostObjAttributesInfoExtended(HostObjAttributes frameHostType,bool curtainWallCenterlineIsInCoreLayer = false) : base(frameHostType)
        {
            this.CurtainWallCenterlineIsInCoreLayer = curtainWallCenterlineIsInCoreLayer;
            this.FrameHostType = frameHostType;
        }
    }
}
