namespace GarveDex.Revit.FramingExtensions4D.Classes.Framing
{
    /// <summary>
    /// The functions of the framing families' formulas, for calculating what a formula gives.
    /// </summary>
    public class AutoFormulaManagerBase
    {
        /// <summary>
        /// The formulas' if(condition, then, else).
        /// </summary>
        public static double Iif(bool condition, double whenTrue, double whenFalse)
        {
            return condition ? whenTrue : whenFalse;
        }
    }
}
