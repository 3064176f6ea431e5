using Autodesk.Revit.DB;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Beams
{
    public static class NailingFreeZoneExtensions
    {
        /// <summary>
        /// The beam lies in a zone that sheathing is not nailed to: its frame element kind says so. No frame element
        /// kind of the tool is such a zone yet, so no beam is.
        /// </summary>
        public static bool IsNailingFreeZoneMember(this FamilyInstance beam)
        {
            return false;
        }
    }
}
