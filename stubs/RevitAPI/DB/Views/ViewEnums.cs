// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
namespace Autodesk.Revit.DB
{
    public enum ViewType { Undefined, FloorPlan, CeilingPlan, Elevation, ThreeD, Schedule, DrawingSheet, ProjectBrowser, DraftingView, Legend, Section, Detail, DetailSection }

    public enum ViewFamily { Invalid, FloorPlan, CeilingPlan, Elevation, ThreeDimensional, Schedule, Drafting, Section, Detail, Legend, Sheet }

    public enum ViewDiscipline { Architectural, Structural }

    public enum DisplayStyle { Undefined, Wireframe, HLR, Shading, ShadingWithEdges }

    public enum TemporaryViewMode { TemporaryHideIsolate }

    public enum AssemblyDetailViewOrientation { ElevationTop, ElevationBottom, ElevationLeft, ElevationRight, ElevationFront, ElevationBack, DetailSectionA, DetailSectionB, HorizontalDetail }
}
