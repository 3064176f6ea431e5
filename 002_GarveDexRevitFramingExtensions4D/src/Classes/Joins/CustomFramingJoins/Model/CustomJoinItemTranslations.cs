using Autodesk.Revit.DB;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model
{
    /// <summary>
    /// Where a custom join item lies from the join's point: its centre, start and end.
    /// </summary>
    public class CustomJoinItemTranslations
    {
        public XYZ TranslationToCenter { get; set; } = XYZ.Zero;

        public XYZ TranslationToStart { get; set; } = XYZ.Zero;

        public XYZ TranslationToEnd { get; set; } = XYZ.Zero;
    }
}
