/*
 * Asks Revit to open its built-in Load Family dialog by posting that command; nothing happens
 * without a UIApplication or when Revit cannot accept the post.
 */
using Autodesk.Revit.UI;

namespace GarveDex.CommonControls.LoadFamilies;

public class OpenLoadFamilyRevitWindow
{
    private readonly UIApplication _uiApp;

    public OpenLoadFamilyRevitWindow(UIApplication uiApp)
    {
        _uiApp = uiApp;
    }

    public void Open()
    {
        var rvt = RevitCommandId.LookupPostableCommandId(PostableCommand.LoadFamily);

        if (_uiApp != null && _uiApp.CanPostCommand(rvt))
        {
            _uiApp.PostCommand(rvt);
        }
    }
}
