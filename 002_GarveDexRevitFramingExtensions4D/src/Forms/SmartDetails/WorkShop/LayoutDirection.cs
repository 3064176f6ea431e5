/*
 * Lists seventeen layout directions; with no explicit values, each takes its position, from Start
 * as 0 to SpecialyStartAndCustomEnd as 16.
 */
namespace GarveDex.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop
{
    public enum LayoutDirection
    {
        /// <summary>
        /// Start, being 0, is the value of an unset field of this type.
        /// </summary>
        Start,
        End,
        StartEnd,
        Center,
        CenterAllSides,
        StartAtStartPoint,
        StartAtEndPoint,
        StartAtLeftCornerOfLine,
        StartAtRightCornerOfLine,
        CenterAtCenterOfLine,
        CenterAtGravityPoint,
        ByGravityPoint,
        ConnectionCenter,
        ConnectedEnd,
        RealIntersection,
        RealIntersectionAsYlayout,
        SpecialyStartAndCustomEnd,
    }
}
