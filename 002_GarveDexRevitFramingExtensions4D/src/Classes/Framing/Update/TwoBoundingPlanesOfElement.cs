/*
 * Pairs two normal-and-origin face records as Side1 and Side2, and either side can be replaced
 * after construction.
 */
namespace GarveDex.Revit.FramingExtensions4D.Classes.Framing.Update
{
    public class TwoBoundingPlanesOfElement
    {
        private PlannarFaceData _side1;
        private PlannarFaceData _side2;

        public PlannarFaceData Side1 { get => _side1; set => _side1 = value; }
        public PlannarFaceData Side2 { get => _side2; set => _side2 = value; }

        /// <summary>
        /// Sets both sides through the properties and accepts null for either.
        /// </summary>
        public TwoBoundingPlanesOfElement(PlannarFaceData pfd1, PlannarFaceData pfd2)
        {
            Side1 = pfd1;
            Side2 = pfd2;
        }
    }
}
