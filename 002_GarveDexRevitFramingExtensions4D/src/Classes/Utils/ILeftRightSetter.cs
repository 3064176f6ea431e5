/*
 * Declares two generic operations on a current and a next profile segment. Both segments share one
 * type T, which must be ProfileSegment or a subtype.
 */
using ProfileSegment = GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Profile.ProfileSegment;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Utils
{
    public interface ILeftRightSetter
    {
        void CurrentIsPerpendicularSetNext<T>(T current , T next)
             where T : ProfileSegment;

        void NextIsPerpendicularSetCurrent<T>(T current , T next)
            where T : ProfileSegment;
    }
}
