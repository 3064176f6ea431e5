/*
 * Pairs a part with the profile model of its front face and decides whether another part can be
 * merged above it or beside it. The decision rests on whether boundary curves coincide in either
 * direction. Both checks catch any exception thrown while reading or comparing curves and treat it
 * as "cannot merge".
 */
using System.Linq;
using GarveDex.Geometry;
using GarveDex.Geometry.DataClasses;
using GarveDex.Geometry.Extensions;
using Autodesk.Revit.DB;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Parts.Merge
{
    public class MergablePartInfo
    {
        public Part Part { get; set; }
        public ProfileCurveModel PartProfile { get; set; }

        public MergablePartInfo(Part part, ProfileCurveModel partProfile)
        {
            Part = part;
            PartProfile = partProfile;
        }

        /// <summary>
        /// Accepts two cases. In the first, this part's single top curve equals the next part's
        /// single bottom curve. In the second, the next part is a three-curve sloped piece whose
        /// one bottom curve equals one of this part's top curves, and one of its top curves meets a
        /// side of this part. When both counts are one but the curves differ, the sloped case is
        /// never tried.
        /// </summary>
        internal bool CanMergePartOnTop(MergablePartInfo next)
        {
            try
            {
                if (PartProfile.TopCurves.Count == 1 && next.PartProfile.BottomCurves.Count == 1)
                {
                    // first check 2 straight parts
                    if (PartProfile.TopCurves[0].AreEqualInAnyDirection(next.PartProfile.BottomCurves[0]))
                    {
                        return true;
                    }
                }
                else if (next.PartProfile.BottomCurves.Count == 1
                    && next.PartProfile.GetTotalCurveCount() == 3 // just sloped part
                    && PartProfile.TopCurves.Any(x => x.AreEqualInAnyDirection(next.PartProfile.BottomCurves[0])))
                {
                    // Each top curve is cast to Line and made unbound, so it counts as meeting a
                    // side curve even where the crossing lies beyond its own ends.
                    foreach (var topCurve in next.PartProfile.TopCurves)
                    {
                        var isValid = PartProfile.LeftSideCurves.Any(x => x.IsCurvesIntersectingInAnyWay((topCurve as Line).MakeLineUnbound()));
                        if (!isValid)
                        {
                            isValid = PartProfile.RightSideCurves.Any(x => x.IsCurvesIntersectingInAnyWay((topCurve as Line).MakeLineUnbound()));
                        }

                        if (isValid)
                        {
                            return true;
                        }
                    }
                }
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// Only a single right-side curve matching the next part's single left-side curve
        /// qualifies; any other curve count gives false.
        /// </summary>
        internal bool CanMergePartOnSide(MergablePartInfo next)
        {
            try
            {
                // first check 2 straight parts
                if (PartProfile.RightSideCurves.Count == 1
                    && next.PartProfile.LeftSideCurves.Count == 1
                    && PartProfile.RightSideCurves[0].AreEqualInAnyDirection(next.PartProfile.LeftSideCurves[0]))
                {
                    return true;
                }
            }
            catch
            {
            }

            return false;
        }
    }

}
