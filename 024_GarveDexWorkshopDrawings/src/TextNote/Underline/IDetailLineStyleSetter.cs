/*
 * Contract for applying a named line style to a detail curve when needed.
 */
using Autodesk.Revit.DB;

namespace GarveDex.WorkshopDrawings.TextNote.Underline {
    public interface IDetailLineStyleSetter {
        void SetDetailLineStyleIfNeeded(DetailCurve line, string lineStyleName);
    }
}
