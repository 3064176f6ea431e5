using Autodesk.Revit.DB;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies
{
    /// <summary>
    /// A curve that a part is divided along, with what it comes from (an opening's loop, an offset, ...).
    /// </summary>
    public class SplittingCurve
    {
        public SplittingCurve(Curve curve, string source)
        {
            Curve = curve;
            Source = source;
        }

        public Curve Curve { get; }

        public string Source { get; }
    }
}
