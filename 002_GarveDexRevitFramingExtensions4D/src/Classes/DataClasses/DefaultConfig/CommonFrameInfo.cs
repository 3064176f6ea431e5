using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using GarveDex.Utilities;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    /// <summary>
    /// The settings of a frame's layout that every framing configuration has: the tool's settings and the types it
    /// may use.
    /// </summary>
    public class CommonFrameInfo
    {
        public ToolSettings ToolsSettings { get; set; } = new ToolSettings();

        public TypesFilter Filter { get; set; }

        /// <summary>
        /// The first spacing at an end of the frame (DGL1, DGR1) that a length leaves when studs are laid along it at
        /// <paramref name="spacing"/>: the length less whole spacings, a full spacing where the length is a whole
        /// number of them. A spacing given as such (<paramref name="isGivenSpacing"/>, e.g. the first spacing typed
        /// in) is kept whole where spacings equal to or bigger than the stud spacing are allowed
        /// (<paramref name="isEqualOrBiggerCanReccess"/>); a length up to one spacing is kept as it is.
        /// </summary>
        public static double RecalculateDglrFromSpacing(double length, double spacing, bool isGivenSpacing,
            bool isEqualOrBiggerCanReccess)
        {
            if (spacing <= 0 || length <= spacing || (isGivenSpacing && isEqualOrBiggerCanReccess))
                return length;
            var rest = length % spacing;
            return rest.IsZero() || rest.IsDoublesEqual(spacing) ? spacing : rest;
        }
    }
}
