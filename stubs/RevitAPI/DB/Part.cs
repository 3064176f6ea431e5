// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>A part made by dividing a layer of a host; planar faces of it can be offset.</summary>
    public partial class Part : Element
    {
        private readonly Dictionary<Face, double> _faceOffsets = new Dictionary<Face, double>();
        private List<ElementId> _sourceElementIds = new List<ElementId>();
        private bool _excluded;

        public bool CanOffsetFace(Face face) => face is PlanarFace;

        public void SetFaceOffset(Face face, double offset)
        {
            _faceOffsets.TryGetValue(face, out var old);
            _faceOffsets[face] = offset;
            Changed(() => _faceOffsets[face] = old);
        }

        /// <summary>The elements the part was made from: the host of its layer, or the parts it was divided off.</summary>
        public ICollection<LinkElementId> GetSourceElementIds() => _sourceElementIds.Select(x => new LinkElementId(x)).ToList();

        /// <summary>Stand-in: gives the part the elements it was made from (the host's model file, tests).</summary>
        public void SetSourceElementIds(IEnumerable<ElementId> sourceElementIds) => _sourceElementIds = sourceElementIds.ToList();

        public bool Excluded
        {
            get => _excluded;
            set { var old = _excluded; _excluded = value; Changed(() => _excluded = old); }
        }
    }
}
