namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule
{
    /// <summary>
    /// The grids and levels whose references a rule's measurements take too.
    /// </summary>
    public class IncludeToMeasureSettings
    {
        public bool IncludeGrids { get; set; }

        public bool IncludeLevels { get; set; }

        public bool HasIncludes() => IncludeGrids || IncludeLevels;
    }
}
