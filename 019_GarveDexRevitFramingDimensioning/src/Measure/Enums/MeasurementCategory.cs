namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Measure.Enums
{
    /// <summary>
    /// Definies a measurement type - if measurement is SLOPED, OPENING, TOTAL HORIZONTAL, TOTAL VERTICAL simple STANDART measurement or cut measurement.
    /// </summary>
    public enum MeasurementCategory
    {
        Standard,

        Sloped,

        Opening,

        TotalHorizontal,

        TotalVertical,

        CutMeasurement = 5
    }
}
