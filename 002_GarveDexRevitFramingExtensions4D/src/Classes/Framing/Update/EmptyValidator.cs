/*
 * Opening-curve validator that accepts every curve without inspecting it.
 */
using Autodesk.Revit.DB;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Framing.Update
{
    public class EmptyValidator : IOpeningCurveValidator
    {
        public bool IsCurveValidForFrame(Curve c)
        {
            // Even null passes, since the argument is never read.
            return true;
        }
    }
}
