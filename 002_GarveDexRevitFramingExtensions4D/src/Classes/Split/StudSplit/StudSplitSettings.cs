namespace GarveDex.Revit.FramingExtensions4D.Classes.Split.StudSplit
{
    /// <summary>The settings of a split of studs: the gap left between the two parts of a split stud.</summary>
    public class StudSplitSettings
    {
        public double Gap { get; set; }
    }
}
