namespace GarveDex.Revit.FramingExtensions4D.Classes.Joins.ImagePreview
{
    /// <summary>
    /// The preview picture of a settings tab, found by its image key (e.g. "Wood_CommonSettings").
    /// </summary>
    public class PreviewImageVm
    {
        public PreviewImageVm(string imageKey)
        {
            ImageKey = imageKey;
        }

        public string ImageKey { get; }
    }
}
