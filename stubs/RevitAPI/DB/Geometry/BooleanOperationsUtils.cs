// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
namespace Autodesk.Revit.DB
{
    public static partial class BooleanOperationsUtils
    {
        /// <summary>Stand-in: union, difference and intersection of solids are Revit's kernel's work; no result.</summary>
        public static Solid ExecuteBooleanOperation(Solid solid1, Solid solid2, BooleanOperationsType booleanType) => null;
    }
}
