namespace GarveDex.Revit.FramingExtensions4D.Forms.PartConfiguration.Model
{
    public static class SplitVerticallyNearOpeningTypeExtensions
    {
        /// <summary>
        /// The sheathing is split vertically beside the opening (at its side or at a stud near it).
        /// </summary>
        public static bool IsSplitRequired(this SplitVerticalyNearOpeningType splitType)
        {
            return splitType != SplitVerticalyNearOpeningType.None;
        }
    }
}
