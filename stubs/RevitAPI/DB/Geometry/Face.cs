// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
namespace Autodesk.Revit.DB
{
    /// <summary>A bounded surface of a solid, with its edge loops.</summary>
    public abstract partial class Face : GeometryObject
    {
        public EdgeArrayArray EdgeLoops { get; } = new EdgeArrayArray();

        public abstract double Area { get; }
    }
}
