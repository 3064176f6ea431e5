using Autodesk.Revit.UI;

namespace Ac.AppApi.v3_0_2.Controllers.Interfaces
{
    /// <summary>
    /// An application part that runs in Revit from its UIApplication and tells its result.
    /// </summary>
    public interface ISmartRevitAppWithResult
    {
        Result Start(UIApplication UiApp);
    }
}
