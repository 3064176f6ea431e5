/*
 * Two independent switches for splitting dimensions on equality: use of the equality formula and
 * grouped alignment.
 */
namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule
{
    public class SplitDimensionOnEqualitySettings
    {
        public bool UseEqualityFormula { get; set; }

        public bool AlignGrouped { get; set; }
    }
}
