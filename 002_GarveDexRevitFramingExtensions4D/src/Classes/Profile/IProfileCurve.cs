namespace GarveDex.Revit.FramingExtensions4D.Classes.Profile
{
    /// <summary>
    /// A frame segment that lies along a profile curve.
    /// </summary>
    public interface IProfileCurve
    {
        ProfileCurve ProfileCurve { get; }
    }
}
