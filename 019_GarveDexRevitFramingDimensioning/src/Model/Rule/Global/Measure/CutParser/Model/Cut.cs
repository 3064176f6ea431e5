/*
 * Models a detected cut as its CutInfo, the faces it involves and two flags, and chooses the
 * dimensioning style for it from those. CutComparerEq decides whether two cuts are the same by the
 * stable reference strings of their faces. It uses the same rule as ClosedFaceLoop.IsSame.
 */
using GarveDex.Geometry.DataClasses;
using GarveDex.WorkshopDrawings.TextNote;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Global.Measure.CutParser.Model
{
    public class Cut
    {
        public string Tag = string.Empty;

        private bool _IsOpening;

        public bool IsOpening
        {
            get { return _IsOpening; }
            set { _IsOpening = value; }
        }
        private bool _IsSlatWise;

        public bool IsSlatWise
        {
            get { return _IsSlatWise; }
            set { _IsSlatWise = value; }
        }

        private CutInfo _info = new CutInfo();

        /// <summary>
        /// Stores ci and facesInCut as given, replacing the CutInfo created by the field
        /// initializer. A null ci makes GetDimensioningType fall back to its default result.
        /// </summary>
        public Cut(CutInfo ci, List<FaceAndReference> facesInCut, bool isSlatWise, bool isOpening = false)
        {
            Info = ci;
            FacesInCut = facesInCut;
            IsSlatWise = isSlatWise;
            IsOpening = isOpening;
        }

        public CutInfo Info
        {
            get { return _info; }
            set { _info = value; }
        }

        /// <summary>
        /// The checks run in order. A Hole subtype gives PartialCut. An Opening subtype on a
        /// runtime StandartCut that is not slat-wise gives StandartCutOrJoinedCuts. An Opening
        /// subtype on any other Cut type gives NonStandartCuts. Everything else ends at
        /// StandartCutOrJoinedCuts, including a slat-wise StandartCut opening and any exception.
        /// </summary>
        public DimensioningType GetDimensioningType()
        {
            try
            {
                if (Info.SubTypeOfCut == TypeOfCut.Hole)
                    return DimensioningType.PartialCut;
                if (!IsSlatWise && this is StandartCut && Info.SubTypeOfCut == TypeOfCut.Opening)
                    return DimensioningType.StandartCutOrJoinedCuts;
                if (!(this is StandartCut) && Info.SubTypeOfCut == TypeOfCut.Opening)
                    return DimensioningType.NonStandartCuts;
            }
            catch { }

            return DimensioningType.StandartCutOrJoinedCuts;
        }

        private List<FaceAndReference> _facesInCut;

        public List<FaceAndReference> FacesInCut
        {
            get { return _facesInCut; }
            set { _facesInCut = value; }
        }
    }

    public class CutComparerEq 
    {
        /// <summary>
        /// Applies the ClosedFaceLoop.IsSame test to FacesInCut: counts must be equal, and every
        /// face of cut must be found by stable string in otherCut. Two empty cuts match, and any
        /// exception gives false.
        /// </summary>
        public static bool IsSame(Cut cut, Cut otherCut, Document doc)
        {
            try
            {
                if (cut.FacesInCut.Count == otherCut.FacesInCut.Count)
                {
                    var equals = true;

                    for (int i = 0; i < cut.FacesInCut.Count; i++)
                    {
                        if (!otherCut.FacesInCut.Any(x => x.Reference.ConvertToStableRepresentation(doc) == cut.FacesInCut[i].Reference.ConvertToStableRepresentation(doc)))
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
