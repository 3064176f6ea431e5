namespace GarveDex.CommonControls.UI.PopupVideo
{
    /// <summary>
    /// The data of a video popup: GaKey names it in the usage events.
    /// </summary>
    public class VideoPopupControlVm
    {
        public string GaKey { get; set; }
    }
}
