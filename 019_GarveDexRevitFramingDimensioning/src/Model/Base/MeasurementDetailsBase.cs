using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule;

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Base
{
    /// <summary>
    /// Settings of how a rule measures, that each kind of measurement details shares.
    /// </summary>
    public class MeasurementDetailsBase
    {
        public TotalDiagonalDimensionMode TotalDiagonalDimensionMode { get; set; }
    }
}
