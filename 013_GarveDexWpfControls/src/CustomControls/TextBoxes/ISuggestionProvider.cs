/*
 * Supplies items matching a filter string as an untyped sequence.
 */
using System.Collections;

namespace GarveDex.Wpf.Controls.CustomControls.TextBoxes;
public interface ISuggestionProvider
{
    IEnumerable GetSuggestions(string filter);
}
