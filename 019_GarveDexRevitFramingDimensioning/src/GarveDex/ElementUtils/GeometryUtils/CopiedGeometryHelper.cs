using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using GarveDex.Geometry;

namespace GarveDex.ElementUtils.GeometryUtils
{
    /// <summary>
    /// The faces of an element's solids as a view shows them (or at its detail level), each with the transform that
    /// places it in the model; read again by Refresh after the model changed.
    /// </summary>
    public class CopiedGeometryHelper
    {
        /// <summary>Reads the geometry the view shows; when false, the geometry at the view's detail level.</summary>
        public static bool SM_USE_VIEW_Geometry = true;

        private readonly Element _element;
        private readonly View _view;
        private readonly bool _includeNonVisibleObjects;
        private readonly bool _singleSolid;

        /// <param name="singleSolid">Takes only the solid of the largest volume.</param>
        public CopiedGeometryHelper(Element element, View view, bool includeNonVisibleObjects = false, bool singleSolid = false)
        {
            _element = element;
            _view = view;
            _includeNonVisibleObjects = includeNonVisibleObjects;
            _singleSolid = singleSolid;
            Refresh();
        }

        /// <summary>The faces, in the coordinates of their solids.</summary>
        public List<Face> Faces { get; private set; } = new List<Face>();

        /// <summary>The transform that places the faces in the model (an instance's), or null for faces already there.</summary>
        public Transform T { get; private set; }

        /// <summary>Each face with the transform that places it.</summary>
        public List<FaceAndTransfom> FacesAndTransforms { get; private set; } = new List<FaceAndTransfom>();

        public void Refresh()
        {
            var options = new Options { ComputeReferences = true, IncludeNonVisibleObjects = _includeNonVisibleObjects };
            if (SM_USE_VIEW_Geometry)
            {
                options.View = _view;
            }
            else if (_view != null)
            {
                options.DetailLevel = _view.DetailLevel;
            }
            var solids = new List<(Solid Solid, Transform Transform)>();
            foreach (GeometryObject geometry in (IEnumerable<GeometryObject>)_element?.get_Geometry(options) ?? Enumerable.Empty<GeometryObject>())
            {
                if (geometry is GeometryInstance instance)
                {
                    solids.AddRange(instance.GetSymbolGeometry().OfType<Solid>().Select(s => (s, instance.Transform)));
                }
                else if (geometry is Solid solid)
                {
                    solids.Add((solid, null));
                }
            }
            solids = solids.Where(s => s.Solid.Faces.Size > 0).ToList();
            if (_singleSolid && solids.Count > 1)
            {
                solids = solids.OrderByDescending(s => s.Solid.Volume).Take(1).ToList();
            }
            Faces = solids.SelectMany(s => s.Solid.Faces.Cast<Face>()).ToList();
            FacesAndTransforms = solids.SelectMany(s => s.Solid.Faces.Cast<Face>().Select(f => new FaceAndTransfom(f, s.Transform) { Element = _element })).ToList();
            T = solids.Select(s => s.Transform).FirstOrDefault();
        }
    }
}
