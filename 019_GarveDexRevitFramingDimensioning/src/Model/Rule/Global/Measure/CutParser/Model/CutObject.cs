/*
 * Groups the planar faces of a cut by role (cut sides, depth reference, horizontal, vertical)
 * together with its CutType, and derives a depth from them. Depth stays -1 until CalculateDepth
 * finds what it needs.
 */
using Autodesk.Revit.DB;
using System.Linq;

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Global.Measure.CutParser.Model
{
    public class CutObject
    {
        private CutType cutType;

        private PlananrFaces _cutSides = new PlananrFaces();

        private double _depth = -1;

        private PlananrFaces _depthFrom = new PlananrFaces();

        private PlananrFaces _horizontal = new PlananrFaces();

        private PlananrFaces _vertical = new PlananrFaces();


        public CutObject() { }


        public PlananrFaces CutSides
        {
            get { return _cutSides; }
            set { _cutSides = value; }
        }

        public CutType CutType
        {
            get { return cutType; }
            set { cutType = value; }
        }

        public double Depth
        {
            get { return _depth; }
            set { _depth = value; }
        }

        public PlananrFaces DepthFrom
        {
            get { return _depthFrom; }
            set { _depthFrom = value; }
        }

        public PlananrFaces Horizontal
        {
            get { return _horizontal; }
            set { _horizontal = value; }
        }


        public PlananrFaces Vertical
        {
            get { return _vertical; }
            set { _vertical = value; }
        }

        /// <summary>
        /// Uses only the first face of Horizontal and the first face of DepthFrom, and only the Z
        /// values of their origins. For a Top cut, depth is DepthFrom minus Horizontal, for example
        /// 3.0 − 2.5 = 0.5. For a Bottom cut the subtraction is reversed. If either list is empty
        /// or CutType is neither Top nor Bottom, Depth keeps its previous value.
        /// </summary>
        public void CalculateDepth()
        {
            var pp_h = Horizontal.Faces.FirstOrDefault();
            if (pp_h != null)
            {
                var pp_fr = DepthFrom.Faces.FirstOrDefault();
                if (pp_fr != null)
                {
                    if (CutType == CutType.Top)
                        Depth = pp_fr.Origin.Z - pp_h.Origin.Z;
                    else if (CutType == CutType.Bottom)
                        Depth = pp_h.Origin.Z - pp_fr.Origin.Z;
                }
            }
        }
    }
}
