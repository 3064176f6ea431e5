/*
 * Describes one closed loop of faces found on a cut element: the faces, whether the loop is inner,
 * the element's transform, its side faces and a CutInfo that classifies the cut. Both constructors
 * keep the passed lists and transform as given, so later edits to those lists show through here.
 * IsSame compares two loops by the stable reference strings of their faces.
 */
using GarveDex.Geometry.DataClasses;
using GarveDex.WorkshopDrawings.TextNote;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Global.Measure.CutParser.Model
{
    public class ClosedFaceLoop
    {
        private List<FaceAndReference> _faces = new List<FaceAndReference>();

        private List<FaceAndReference> _sideFaces;
        private CutInfo? _cutInfo;

        public CutInfo? CutInfo
        {
            get { return _cutInfo; }
            set { _cutInfo = value; }
        }

        /// <summary>
        /// Always builds a fresh CutInfo from cutsType and position, so this loop has its own
        /// classification object.
        /// </summary>
        public ClosedFaceLoop(List<FaceAndReference> faces, bool isInnerLoop, Transform transformOfaFcesElement, TypeOfCut cutsType, PositionType position, List<FaceAndReference> sideFaces)
        {
            _faces = faces;
            _isInnerLoop = isInnerLoop;
            _transformOfaFcesElement = transformOfaFcesElement;
            _cutInfo = new CutInfo(cutsType, position);
            _sideFaces = sideFaces;
        }

        /// <summary>
        /// When cutInfo is given, that same instance is kept and its TypeOfCut is overwritten with
        /// cutsType, so the caller's object changes too and position is ignored. Only a null
        /// cutInfo falls back to a new CutInfo(cutsType, position).
        /// </summary>
        public ClosedFaceLoop(List<FaceAndReference> faces, bool isInnerLoop, Transform transformOfaFcesElement, TypeOfCut cutsType, PositionType position, CutInfo? cutInfo, List<FaceAndReference> sideFaces)
        {
            _faces = faces;
            _isInnerLoop = isInnerLoop;
            _transformOfaFcesElement = transformOfaFcesElement;
            if (cutInfo != null)
            {
                _cutInfo = cutInfo;
                _cutInfo.TypeOfCut = cutsType;
            }
            else
            {
                _cutInfo = new CutInfo(cutsType, position);
            }
            _sideFaces = sideFaces;
        }

        public List<FaceAndReference> SideFaces
        {
            get { return _sideFaces; }
            set { _sideFaces = value; }
        }

        private Transform _transformOfaFcesElement;

        public Transform TransformOfaFcesElement
        {
            get { return _transformOfaFcesElement; }
            set { _transformOfaFcesElement = value; }
        }

        private bool _isInnerLoop;

        public bool IsInnerLoop
        {
            get { return _isInnerLoop; }
            set { _isInnerLoop = value; }
        }

        public List<FaceAndReference> Faces
        {
            get { return _faces; }
            set { _faces = value; }
        }

        /// <summary>
        /// Loops match when their face counts are equal and every face of cut has some face in
        /// otherCut with the same stable string from doc. Matches are not paired one-to-one. Two
        /// empty loops match. Any exception, such as a null list or a failed conversion, is
        /// swallowed and gives false.
        /// </summary>
        public static bool IsSame(ClosedFaceLoop cut, ClosedFaceLoop otherCut, Document doc)
        {
            try
            {
                if (cut.Faces.Count == otherCut.Faces.Count)
                {
                    var equals = true;

                    for (int i = 0; i < cut.Faces.Count; i++)
                    {
                        // Both references are converted again for each pair compared, so n faces
                        // cost about n² conversions.
                        if (!otherCut.Faces.Any(x => x.Reference.ConvertToStableRepresentation(doc) == cut.Faces[i].Reference.ConvertToStableRepresentation(doc)))
                        {
                            equals = false;
                            break;
                        }
                    }

                    return equals;
                }
            }
            catch { }

            return false;
        }
    }
}
