/*
 * Holds what a tree node shows: a display name, an image resource, a preview image resource, a tag
 * and visibility. These are plain fields with no change notification, so a bound view does not
 * learn of later changes.
 */
namespace GarveDex.Revit.FramingExtensions4D.Forms
{
    public class TreeNodeInfoVM
    {
        private string _displayName;
        private string _resourceImage;
        private string _previewResourceImage;
        /// <summary>
        /// Nodes start visible, since the constructor does not take this value.
        /// </summary>
        private bool _isVisible = true;

        public string PreviewResourceImage
        {
            get { return _previewResourceImage; }
            set { _previewResourceImage = value; }
        }

        public bool IsVisible
        {
            get { return _isVisible; }
            set { _isVisible = value; }
        }

        public string DisplayName
        {
            get { return _displayName; }
            set { _displayName = value; }
        }
        public string ResourceImage
        {
            get { return _resourceImage; }
            set { _resourceImage = value; }
        } 

        /// <summary>
        /// Starts empty, but the constructor always overwrites it with the tag passed, even a null
        /// one.
        /// </summary>
        public string TAG = "";

        public TreeNodeInfoVM(string name, string imageResource, string tag,string previewImageResource)
        {
            _displayName = name;
            _resourceImage = imageResource;
            _previewResourceImage = previewImageResource;
            TAG = tag;

        }
    }
}
