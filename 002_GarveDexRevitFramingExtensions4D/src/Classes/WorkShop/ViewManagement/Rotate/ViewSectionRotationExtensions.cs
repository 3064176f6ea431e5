/*
 * Groups the ViewSectionRotation values by rotation size, by turning sense, and by whether any
 * rotation is set. ViewSectionRotater uses these groups to pick a 90- or 180-degree transform and
 * its sign.
 */
using GarveDex.BimCore;
using Autodesk.Revit.DB;

namespace GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.ViewManagement.Rotate
{
    public static class ViewSectionRotationExtensions
    {
        public static bool IsSomeTypeOf90DegreeRotation(this ViewSectionRotation enu)
        {
            return enu == ViewSectionRotation.Rotate90 ||
                enu == ViewSectionRotation.Rotate90CounterClockwise;
        }

        public static bool IsSomeTypeOf180DegreeRotation(this ViewSectionRotation enu)
        {
            return enu == ViewSectionRotation.Rotate180 ||
                enu == ViewSectionRotation.Rotate180CounterClockwise;
        }

        public static bool IsSomeTypeOfCounterClockwiseRotation(this ViewSectionRotation enu)
        {
            return enu == ViewSectionRotation.Rotate90CounterClockwise ||
                enu == ViewSectionRotation.Rotate180CounterClockwise;
        }

        /// <summary>
        /// Any value other than None counts as a rotation.
        /// </summary>
        public static bool IsSomeKindOfRotation(this ViewSectionRotation enu)
        {
            return enu != ViewSectionRotation.None;
        }

        /// <summary>
        /// Maps the counterclockwise half turn to Rotate180, because rotating by π or by -π ends in
        /// the same orientation. Every other value comes back unchanged.
        /// </summary>
        public static ViewSectionRotation MigrateMinusRotate180IfNeeded(this ViewSectionRotation enu)
        {
            if (enu == ViewSectionRotation.Rotate180CounterClockwise)
            {
                return ViewSectionRotation.Rotate180;
            }

            return enu;
        }
    }


}
