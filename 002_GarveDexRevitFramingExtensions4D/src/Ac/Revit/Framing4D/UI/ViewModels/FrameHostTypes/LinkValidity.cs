namespace Ac.Revit.Framing4D.UI.ViewModels.FrameHostTypes
{
    /// <summary>
    /// Whether a host type's link to a configuration holds: valid, or allowed although not valid.
    /// </summary>
    public enum LinkValidity
    {
        Valid,
        AlowedNotWalid
    }
}
