using System.Collections.Generic;
using GarveDex.Geometry;
using GarveDex.GeometryAnalyzer.ValueObjects;
using GarveDex.Utilities;
using Autodesk.Revit.DB;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Split.PlateSplit {
    public class NearSplitBetweenRowsFixer {
        #region CTOR
        private FrameVectorBase _fv;

        public NearSplitBetweenRowsFixer(FrameVectorBase fv) {
            _fv = fv;
        }
        #endregion

        public void RearrangeSplitsToAdhereToLastSplitMinimalDistanceSetting(List<SegmentSplitInfo> currentSplits, List<SegmentSplitInfo> previousRowSplits, AutoSplitSettings autoSplitSettings) {
            var previousRowSpits = GetSplitPoints(previousRowSplits);
            foreach(var split in currentSplits) {
                if(IsSplitToClose(split, previousRowSpits, autoSplitSettings)) {
                    // vypocitat lengthen aby sa dal do kontaktu s posobnym zapornym vektorom subnuty a to iste pri jeho split bode
                    var lgtStart = autoSplitSettings.SplitLengthening * -1.5;
                    var lgtDat = AutoPlateSplitter.GetSplitLengtheningData(autoSplitSettings);
                    lgtDat.LengthenEnd = lgtStart;
                    split.SetSplitLengtheningData(lgtDat);
                }
            }
        }

        private bool IsSplitToClose(SegmentSplitInfo split, List<XYZ> previousRowSplitPoints, AutoSplitSettings autoSplitSettings) {
            try {
                var currentSplitPoint = GetSplitPoint(split, _fv.LeftToRight);
                var previousRowToSplitPoint = currentSplitPoint.GetClosestPointAnyDirection(_fv.LeftToRight, previousRowSplitPoints);
                if(DoubleUtilities.IsLessAndNotEqual(currentSplitPoint.GetDistance(previousRowToSplitPoint, _fv.LeftToRight, 0), autoSplitSettings.SplitLengthening * 1.5)) {
                    return true;
                }
            } catch {
            }
            return false;
        }

        private List<XYZ> GetSplitPoints(List<SegmentSplitInfo> splits) {
            var ret = new List<XYZ>();
            foreach(var split in splits) {
                var spP = GetSplitPoint(split, _fv.LeftToRight);
                if(spP != null) {
                    ret.Add(spP);
                }
            }
            return ret;
        }

        private static XYZ GetSplitPoint(SegmentSplitInfo split, XYZ startToEnd) {
            var splitPoint = split.SplitPlane?.FramePlane?.Origin;
            if(splitPoint != null) {
                // pozor tu si od daneho bodu odratavame tj. ak farame od lavej tak staci aj ze odratame lenthen start tj. zlava -= pri pravej + pozor tj. nie += opacne by sme napr. rozrezavali tri vrchvy steny v oblasti kde sa  povodne smer odratal zo lenthen start (lava) ale bude odratany z lenthen end (prava) a to by som sa vyznaloval ze moze stukturu kludne popletie, ale to je otazne kedze by to mohlo sposobit aj prekrivania ale odratanie je potrebne aj po opacnej storne k default smeru!
                var splitLengthenD = split.GetSplitLengtheningData();
                if(splitLengthenD != null) {
                    if(splitLengthenD.LengthenEnds == LengthenEndType.Start) {
                        splitPoint += startToEnd.Negate() * splitLengthenD.LengthenStart;
                    } else if(splitLengthenD.LengthenEnds == LengthenEndType.End) {
                        splitPoint += startToEnd * splitLengthenD.LengthenEnd;
                    }
                }
            }
            return splitPoint;
        }
    }
}
