// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
namespace Autodesk.Revit.DB
{
    public enum ViewType { Undefined, FloorPlan, ThreeD, Schedule, DrawingSheet, ProjectBrowser, Legend, Detail, DetailSection }

    public enum ViewFamily { Invalid, FloorPlan, ThreeDimensional, Detail }

    public enum ViewDiscipline { Architectural, Structural }

    public enum DisplayStyle { Undefined, HLR, ShadingWithEdges }

    public enum TemporaryViewMode { TemporaryHideIsolate }

    public enum AssemblyDetailViewOrientation { ElevationTop, ElevationBottom, ElevationLeft, ElevationRight, ElevationFront, ElevationBack, DetailSectionA, DetailSectionB, HorizontalDetail }
}
