using Autodesk.Revit.DB;

namespace GarveDex.ElementUtils
{
    /// <summary>
    /// How far, and which way, a dimension line is moved to keep the snap distance from another dimension.
    /// </summary>
    public class ShiftDimensionLineItem
    {
        public Plane _dimPlane;
        public double _realOffset;
        public XYZ _elementToDimVec;
        public double _neededOffset;
        public double _distanceToShift;
        public XYZ _shiftVec;
    }
}
