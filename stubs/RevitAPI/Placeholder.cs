namespace Autodesk.Revit.DB { public class XYZ {} }
namespace Autodesk.Revit.DB.Structure { class _N {} }
namespace Autodesk.Revit.DB.ExtensibleStorage { class _N {} }
namespace Autodesk.Revit.DB.Events { class _N {} }
namespace Autodesk.Revit.DB.Plumbing { class _N {} }
namespace Autodesk.Revit.DB.Mechanical { class _N {} }
namespace Autodesk.Revit.DB.Electrical { class _N {} }
namespace Autodesk.Revit.DB.Architecture { class _N {} }
namespace Autodesk.Revit.DB.Analysis { class _N {} }
namespace Autodesk.Revit.DB.Visual { class _N {} }
namespace Autodesk.Revit.DB.Fabrication { class _N {} }
namespace Autodesk.Revit.Attributes { class _N {} }
namespace Autodesk.Revit.ApplicationServices { class _N {} }
namespace Autodesk.Revit.Exceptions { class _N {} }
namespace Autodesk.Revit.Creation { class _N {} }
