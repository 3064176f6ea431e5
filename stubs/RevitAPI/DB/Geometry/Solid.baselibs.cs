// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
using System.Linq;

namespace Autodesk.Revit.DB
{
    public partial class Solid
    {
        /// <summary>The same extrusion moved by the transform: its first face's loops (the profile) swept along the moved direction.</summary>
        internal Solid Transformed(Transform transform) =>
            GeometryCreationUtilities.CreateExtrusionGeometry(
                Faces[0].EdgeLoops.Select(loop => CurveLoop.Create(loop.Select(edge => edge.AsCurve().CreateTransformed(transform)).ToList())).ToList(),
                transform.OfVector(_direction), _distance);
    }
}
