/*
 * Groups a dimension with the side it is annotated on, its note settings and text, the rule
 * category and group used to pick elements, and a total flag.
 */
using Autodesk.Revit.DB;
using System.Xml.Serialization;
using GarveDex.WorkshopDrawings.TextNote.Settings;
using GarveDex.WorkshopDrawings.TextNote.TextNoteFormula;

namespace GarveDex.WorkshopDrawings.TextNote.Settings.Model
{
    public class DimensionAndTextNoteInfo
    {
        public Dimension? Dimension;
        public PositionType Position;
        public MainTextNoteSettings? MainTextNoteSettings;
        public TextNoteText? TextNoteText;
        public long RuleCategory;
        public int RuleGroupId;
        public bool IsTotal;
    }
}
