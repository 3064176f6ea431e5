namespace Autodesk.Revit.UI { public enum Result { Failed = -1, Succeeded = 0, Cancelled = 1 } }
namespace Autodesk.Revit.UI.Selection { class _N {} }
namespace Autodesk.Revit.UI.Events { class _N {} }
