/*
 * Frame end types offered at joins; names also build picture tags.
 */
namespace GarveDex.Revit.FramingExtensions4D.FramingJoins
{
    public enum FrameEndType
    {
        /// <summary>
        /// Never offered as a choice.
        /// </summary>
        _0Y0X0Z,
        _0Y2X,
        _0Y90X0Z,
        _1Y0X,
        _1Y0XMetal,
        _90yXN_NZ,
        _CustomJoin,
    }
}
