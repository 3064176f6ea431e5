// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public partial class Element
    {
        /// <summary>The materials of the element's faces; painted ones (which the stand-in has none of) when asked for those.</summary>
        public ICollection<ElementId> GetMaterialIds(bool returnPaintMaterials) => returnPaintMaterials
            ? new List<ElementId>()
            : GetSolids().SelectMany(s => s.Solid.Faces.Cast<Face>()).Select(f => f.MaterialElementId)
                .Where(id => id != ElementId.InvalidElementId).Distinct().ToList();

        /// <summary>Stand-in: asked to compute references, the geometry's faces and edges get references to this element.</summary>
        private void GiveReferences(IEnumerable<GeometryObject> objects)
        {
            var solids = objects.SelectMany(o => o is GeometryInstance gi ? gi.GetSymbolGeometry().OfType<Solid>() : o is Solid s ? new[] { s } : Enumerable.Empty<Solid>());
            foreach (Solid solid in solids)
            {
                foreach (Face face in solid.Faces) face.Reference = face.Reference ?? new Reference(this, face);
                foreach (Edge edge in solid.Edges) edge.Reference = edge.Reference ?? new Reference(this, edge);
            }
        }
    }
}
