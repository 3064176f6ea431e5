// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
namespace Autodesk.Revit.DB
{
    public static partial class InstanceVoidCutUtils
    {
        /// <summary>Stand-in: family instances can be cut by voids, as they take part in solid cuts.</summary>
        public static bool CanBeCutWithVoid(Element element) => element is FamilyInstance;
    }
}
