using System;
using Autodesk.Revit.DB;
using GarveDex.Utilities;

namespace GarveDex.Geometry
{
    /// <summary>
    /// Angles between vectors, in radians.
    /// </summary>
    public static partial class AngleUtils
    {
        /// <summary>
        /// The angle from <paramref name="dir"/> to <paramref name="to"/> counterclockwise around
        /// <paramref name="planeNormal"/>, in [0, 2*PI). <paramref name="returnMinAngle"/> gives the smaller way round
        /// instead; <paramref name="return0if180"/> and <paramref name="return90if270"/> fold those angles.
        /// </summary>
        public static double GetAngleOnPlane(XYZ dir, XYZ to, XYZ planeNormal, bool returnMinAngle, bool return0if180, bool return90if270)
        {
            double angle = dir.AngleOnPlaneTo(to, planeNormal);
            if (angle.IsDoublesEqual(2 * Math.PI))
            {
                angle = 0;
            }

            if (returnMinAngle && angle > Math.PI)
            {
                angle = 2 * Math.PI - angle;
            }

            if (return0if180 && angle.IsDoublesEqual(Math.PI))
            {
                angle = 0;
            }

            if (return90if270 && angle.IsDoublesEqual(3 * Math.PI / 2))
            {
                angle = Math.PI / 2;
            }

            return angle;
        }

        /// <summary>
        /// The angle between the vectors in [0, PI], capped at <paramref name="maxAngle"/>.
        /// </summary>
        public static double GetAngle(XYZ v1, XYZ v2, double maxAngle = Math.PI)
        {
            return Math.Min(v1.AngleTo(v2), maxAngle);
        }

        public static double GetRealAngle(XYZ v1, XYZ v2)
        {
            return v1.AngleTo(v2);
        }

        /// <summary>
        /// The angle between the lines of the two vectors, in [0, PI/2].
        /// </summary>
        public static double GetMinAngle(this XYZ v1, XYZ v2)
        {
            double angle = v1.AngleTo(v2);
            return angle > Math.PI / 2 ? Math.PI - angle : angle;
        }

        /// <summary>
        /// The angle of the vector above the horizontal plane; negative where it points down.
        /// </summary>
        public static double SlopeAngle(XYZ vector)
        {
            return Math.Atan2(vector.Z, Math.Sqrt(vector.X * vector.X + vector.Y * vector.Y));
        }
    }
}
