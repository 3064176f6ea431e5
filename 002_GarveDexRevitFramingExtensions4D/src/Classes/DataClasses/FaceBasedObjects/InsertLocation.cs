using GarveDex.Revit.FramingExtensions4D.Classes.Mark;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.FaceBasedObjects
{
    /// <summary>
    /// The face of a plate that a face-based detail goes on.
    /// </summary>
    public enum InsertLocation
    {
        Top,
        Bottom,
        ExternalFlangeFace,
        InternalFlangeFace,
    }

    public static class InsertLocationUtils
    {
        public static string GetCaption(this InsertLocation location, StudType studType) =>
            FramingLocalizationUtils.GetString("globalCaption" + location);
    }
}
