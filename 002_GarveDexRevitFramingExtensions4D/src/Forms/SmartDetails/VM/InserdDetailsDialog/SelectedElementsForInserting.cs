using Ac.Mui;

namespace GarveDex.Revit.FramingExtensions4D.Forms.SmartDetails.VM.InserdDetailsDialog
{
    /// <summary>
    /// What a start dialog tells of the selection: how many elements are valid and how many have an empty mark.
    /// </summary>
    public class SelectedElementsForInserting
    {
        public bool ShowSelectedCounts { get; set; } = true;

        public int ValidCount { get; set; }

        public int EmptyMarkCount { get; set; }

        public string PluralElementValidCount => GetPluralElement(ValidCount);

        public string PluralElementEmptyMarkCount => GetPluralElement(EmptyMarkCount);

        /// <summary>
        /// Only exactly one gives the singular, so zero uses the plural.
        /// </summary>
        private static string GetPluralElement(int count)
        {
            if (count == 1) return Localization.GetString("globalCaptionElement", "element");
            return Localization.GetString("globalCaptionElements", "elements");
        }
    }
}
