namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule
{
    /// <summary>
    /// Whether the openings of a measured element are measured too, inside it, and their dimensions' offset.
    /// </summary>
    public class OpeningMeasureSettings
    {
        public bool IncludeOpenings { get; set; }

        public double BaseOffset { get; set; } = 1;
    }
}
