namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel
{
    /// <summary>Whether the top and bottom plates of a floor or roof are rotated onto the plane of the host's face.</summary>
    public enum TopBottomPlateOnFacePlaneRotation
    {
        DoNotRotate,
        RotateByHostFace,
    }
}
