// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
namespace Autodesk.Revit.DB.Structure
{
    public enum StructuralInstanceUsage { Undefined, Other, Girder, Joist, Purlin, Brace, HorizontalBracing, KickerBracing, TrussChord, TrussWeb, Column, Wall, Automatic }
}
