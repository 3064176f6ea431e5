/*
 * Bundles a CutInfo, a list of faces and a Cut so they can be passed together. The constructor
 * keeps the given objects themselves, so the list and both objects are shared with the caller and
 * any changes to them show through.
 */
using GarveDex.Geometry.DataClasses;
using System.Collections.Generic;

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Global.Measure.CutParser.Model
{
    /// <summary>
    /// A class for passing References and CutInfo all in one
    /// </summary>
    public class CutInfoDimensionInfo
    {
        public CutInfoDimensionInfo(CutInfo ci, List<FaceAndReference> faces, Cut cut)
        {
            _ci = ci;
            _faces = faces;
            _cut = cut;
        }

        private Cut _cut;

        public Cut Cut
        {
            get { return _cut; }
            set { _cut = value; }
        }


        private CutInfo _ci;

        public CutInfo CI
        {
            get { return _ci; }
            set { _ci = value; }
        }

        private List<FaceAndReference> _faces = new List<FaceAndReference>();

        public List<FaceAndReference> Faces
        {
            get { return _faces; }
            set { _faces = value; }
        }

    }
}
