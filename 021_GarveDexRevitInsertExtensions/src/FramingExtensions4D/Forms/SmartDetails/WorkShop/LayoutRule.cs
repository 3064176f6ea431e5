namespace GarveDex.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop
{
    /// <summary>
    /// How the number of details in a row and their spacing are found.
    /// </summary>
    public enum LayoutRule
    {
        ByTotalNumber_and_maxDist,
        ByTotalNumber_and_fixedMaxDist,
        ByTotalNumber_and_Side,
        ByDistance_and_Number,
        ByRelativeToLength,
        fixedmaxdistance
    }
}
