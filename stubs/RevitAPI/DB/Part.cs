// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    /// <summary>A part made by dividing a layer of a host; planar faces of it can be offset.</summary>
    public partial class Part : Element
    {
        private readonly Dictionary<Face, double> _faceOffsets = new Dictionary<Face, double>();

        public bool CanOffsetFace(Face face) => face is PlanarFace;

        public void SetFaceOffset(Face face, double offset)
        {
            _faceOffsets.TryGetValue(face, out var old);
            _faceOffsets[face] = offset;
            Changed(() => _faceOffsets[face] = old);
        }
    }
}
