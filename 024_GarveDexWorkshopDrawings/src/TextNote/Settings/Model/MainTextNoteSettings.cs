/*
 * Pairs a note formula with general note settings whose CreateTextNotes starts as false.
 */
using GarveDex.WorkshopDrawings.TextNote.TextNoteFormula;

namespace GarveDex.WorkshopDrawings.TextNote.Settings.Model
{
    public class MainTextNoteSettings
    {
        TextNoteFormula.TextNoteFormula _formula = new TextNoteFormula.TextNoteFormula();

        public TextNoteGeneralSettings TextNoteSettings { get; set; } = new TextNoteGeneralSettings() { CreateTextNotes = false };

        public MainTextNoteSettings()
        {
        }

        public TextNoteFormula.TextNoteFormula Formula
        {
            get { return _formula; }
            // Assigning a formula synchronizes its selected items with the available ones. A null
            // formula is stored without this step, and so is the initial formula from the field
            // initializer.
            set
            {
                _formula = value;
                _formula?.SynchronizeSelectedWithAvailabale();
            }
        }
    }
}
