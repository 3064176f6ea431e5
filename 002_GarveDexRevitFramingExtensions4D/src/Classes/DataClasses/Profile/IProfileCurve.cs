using GarveDex.Revit.FramingExtensions4D.Classes.Profile;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Profile
{
    /// <summary>
    /// A frame segment that lies along a profile curve.
    /// </summary>
    public interface IProfileCurve
    {
        ProfileCurve ProfileCurve { get; }
    }
}
