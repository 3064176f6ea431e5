namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Measure.Enums
{
    public enum MeasurementState
    {
        /// <summary>
        /// The standard
        /// </summary>
        Standard,

        /// <summary>
        /// The unique - in multiplying new measurement is created to prevent bad joining the points.
        /// </summary>
        Unique
    }
}
