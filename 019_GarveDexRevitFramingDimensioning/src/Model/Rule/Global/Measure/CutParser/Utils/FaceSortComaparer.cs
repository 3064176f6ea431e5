/*
 * Orders a set of FaceAndReference items along a measuring direction. Each item is reduced to one
 * point: the face origin, the midpoint of its curve, its own point, or its edge point. That point
 * is projected onto a line through zero along the direction and keyed by its distance to a far
 * test point, and items within DEPTH_DELTA of an existing key share that bucket. Buckets are
 * walked in ascending key order, and the first item of each is appended after the priority faces
 * unless the bucket shares a reference with a priority face or repeats a plane or projected point
 * already listed.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using GarveDex.Geometry;
using GarveDex.Geometry.DataClasses;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Global.Measure.CutParser.GeometryParsing;
using static GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Global.Measure.CutParser.GLOBAL_DIMENSION_SETTINGS;
using System;
using System.Collections.Generic;
using System.Linq;
using Document = Autodesk.Revit.DB.Document;

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Global.Measure.CutParser.Utils
{
    /// <summary>
    /// Holds the candidate items once so they can be sorted against different directions and
    /// priority lists.
    /// </summary>
    public class FaceSortComaparer
    {
        /// <summary>
        /// Kept as the caller's list, so changes the caller makes to it later are seen by the next
        /// Sort call.
        /// </summary>
        private readonly List<FaceAndReference> _allFaces;

        public FaceSortComaparer(List<FaceAndReference> faces)
        {
            _allFaces = faces;
        }

        public List<FaceAndReference> Sort(
            Document doc,
            XYZ direction,
            List<FaceAndReference>? priorityFaces)
        {
           
                // The test point sits 10000 units along direction from the origin. With a unit
                // direction, a point projected at parameter t below 10000 gets distance 10000 - t,
                // so points farther along the direction sort first.
                var tstP = XYZ.Zero + direction * 10000;
                return Sort(doc, direction, priorityFaces, tstP, XYZ.Zero, out _);
            
        }

        /// <summary>
        /// Returns the priority faces first, then at most one representative per distance bucket.
        /// sortDictionary exposes every bucket, including members that were left out of the result.
        /// </summary>
        public List<FaceAndReference> Sort(
            
           Document doc,
           XYZ direction,
           List<FaceAndReference>? priorityFaces, 
           XYZ tstP, XYZ zero,
           out Dictionary<double, List<FaceAndReference>> sortDictionary)
        {
            List<FaceAndReference> faces = new List<FaceAndReference>();
            sortDictionary = new Dictionary<double, List<FaceAndReference>>();

            var tstLine = LineUtils.NewLineUnbound(zero, direction);
            // Seeds keys for items that cannot be measured. It is decremented before each use, so
            // the first such item gets 99998 and the next 99997, placing them after smaller
            // measured distances and in reverse of the order met.
            double till = 99999;

            foreach (var f in _allFaces)
            {
                if (f.Face != null)
                {
                    var dist = ProjectionUtils.GetPointProjected(tstLine, f.GetOrigin()).DistanceTo(tstP);

                    // Matching compares against existing keys, not against every member, so a
                    // bucket spans its first distance plus or minus DEPTH_DELTA.
                    Func<double, bool> func2 = h => h - DEPTH_DELTA <= dist && dist <= h + DEPTH_DELTA;
                    var firstOrDefaults = sortDictionary.Keys.FirstOrDefault(func2);

                    // With no matching key, FirstOrDefault gives 0. That passes this check when
                    // dist itself lies within DEPTH_DELTA of zero, and such an item is then stored
                    // under key 0 instead of its own distance.
                    if (!func2(firstOrDefaults))
                    {
                        firstOrDefaults = dist;
                    }

                    if (sortDictionary.ContainsKey(firstOrDefaults))
                    {
                        sortDictionary[firstOrDefaults].Add(f);
                    }
                    else
                    {
                        sortDictionary.Add(firstOrDefaults, new List<FaceAndReference> { f });
                    }
                }
                else
                {
                    // Reference plus curve takes precedence over Point when both are set. An item
                    // with no Face, no Reference and no Point is left out entirely.
                    if (f.Reference != null && f.C != null)
                    {
                        try
                        {
                            // If resolving the curve or its midpoint throws, the item is dropped
                            // from every bucket.
                            var dist = ProjectionUtils.GetPointProjected(tstLine, CurveUtils.GetMiddlePointOfCurve(f.C.GetLineInModelSpace(doc))).DistanceTo(tstP);

                            Func<double, bool> func2 = h => h - DEPTH_DELTA <= dist && dist <= h + DEPTH_DELTA;
                            var firstOrDefaults = sortDictionary.Keys.FirstOrDefault(func2);

                            if (!func2(firstOrDefaults))
                            {
                                firstOrDefaults = dist;
                            }

                            if (sortDictionary.ContainsKey(firstOrDefaults))
                            {
                                sortDictionary[firstOrDefaults].Add(f);
                            }
                            else
                            {
                                sortDictionary.Add(firstOrDefaults, new List<FaceAndReference> { f });
                            }
                        }
                        catch
                        {
                            //ignore
                        }
                    }

                    else if (f.Point != null)
                    {
                        try
                        {
                            // A point item whose projection throws is dropped as well.
                            var dist = ProjectionUtils.GetPointProjected(tstLine, f.Point).DistanceTo(tstP);
                            Func<double, bool> func3 = h => h - DEPTH_DELTA <= dist && dist <= h + DEPTH_DELTA;
                            var firstOrDefaults = sortDictionary.Keys.FirstOrDefault(func3);

                            if (!func3(firstOrDefaults))
                            {
                                firstOrDefaults = dist;
                            }

                            if (sortDictionary.ContainsKey(firstOrDefaults))
                            {
                                sortDictionary[firstOrDefaults].Add(f);
                            }
                            else
                            {
                                sortDictionary.Add(firstOrDefaults, new List<FaceAndReference> { f });
                            }
                        }
                        catch
                        {
                            //ignore
                        }
                        
                    }
                    else if (f.Reference != null)
                    {
                        var measured = false;

                        // Edge points are used only while IS_CUTTING_SOLIDS is set. Otherwise, or
                        // when this path throws before measured is set, the item falls back to the
                        // till keys below.
                        if (ElementBoundingPlanes.IS_CUTTING_SOLIDS)
                        {
                            try
                            {
                                if (f.Edge != null && f.Edge.Point != null)
                                {
                                    var dist = ProjectionUtils.GetPointProjected(tstLine, f.Edge.Point).DistanceTo(tstP);
                                    Func<double, bool> func3 = h => h - DEPTH_DELTA <= dist && dist <= h + DEPTH_DELTA;
                                    var firstOrDefaults = sortDictionary.Keys.FirstOrDefault(func3);

                                    if (!func3(firstOrDefaults))
                                    {
                                        firstOrDefaults = dist;
                                    }

                                    if (sortDictionary.ContainsKey(firstOrDefaults))
                                    {
                                        sortDictionary[firstOrDefaults].Add(f);
                                    }
                                    else
                                    {
                                        sortDictionary.Add(firstOrDefaults, new List<FaceAndReference> { f });
                                    }

                                    measured = true;
                                }
                                
                            }
                            catch
                            {
                                //ignore
                            }
                        }

                 
                        // Each unmeasured item gets its own key and never merges with others
                        // through DEPTH_DELTA.
                        if (!measured)
                        {
                            till--;
                            if (sortDictionary.ContainsKey(till))
                            {
                                sortDictionary[till].Add(f);
                            }
                            else
                            {
                                sortDictionary.Add(till, new List<FaceAndReference> { f });
                            }
                        }
                    }
                }
            }

            // A null priority list counts as empty, so the All check below is true and the Any
            // check false, and point items are then added without being filtered.
            priorityFaces ??= new List<FaceAndReference>();
            {
                // Priority faces are emitted first, in their given order and without duplicate
                // checks.
                faces.AddRange(priorityFaces);
                
                foreach (var kvp in sortDictionary.OrderBy(x => x.Key).ToList())
                {
                    // Both branches apply the same rules to the bucket's first item only. Other
                    // members of a multi-item bucket are never emitted.
                    if (kvp.Value.Count > 1)
                    {
                        // Skips the bucket when any member shares a Reference with a priority
                        // face, or when its first item is already in the result by ==.
                        if (IsIn(priorityFaces, kvp) && !faces.Any(x => x == kvp.Value.First()))
                        {
                            if (kvp.Value.First().Face == null)
                            {
                                var editedPoint = kvp.Value.First();

                                if (editedPoint.Point != null)
                                {
                                    // Only when every priority item has a Face is a point item
                                    // compared to them. It is dropped when its projection on the
                                    // measuring line matches the projection of a priority face
                                    // origin.
                                    if (priorityFaces.All(x => x.Face != null))
                                    {
                                        var p = ProjectionUtils.GetPointProjected(tstLine, editedPoint.Point);

                                        if (priorityFaces.Any(x => ProjectionUtils.GetPointProjected(tstLine, x.GetOrigin()).IsAlmostEqualTo(p)))
                                        {
                                            continue;
                                        }

                                        faces.Add(editedPoint);
                                        continue;
                                    }
                                }
                                // Reached when the item has no Point or some priority item lacks a
                                // Face, and the item is added without the projection check.
                                faces.Add(editedPoint);
                            }
                            else if (!faces.Any(x => x.Face != null && ProjectionUtils.PointProjectionOnPlane(x.GetNormal(), x.GetOrigin(), kvp.Value.First().GetOrigin()).IsAlmostEqualTo(kvp.Value.First().GetOrigin())))
                            {
                                // A face is added only if its origin lies on no plane of a face
                                // already listed, so coplanar faces from different buckets appear
                                // once.
                                faces.Add(kvp.Value.First());
                            }
                        }
                    }
                    else if (IsIn(priorityFaces, kvp) && !faces.Any(x => x == kvp.Value.First()))
                    {
                        // Same rules as the multi-item branch above, for a bucket holding one
                        // item.
                        if (kvp.Value.First().Face == null)
                        {
                            var editedPoint = kvp.Value.First();
                            if (editedPoint.Point != null)
                            {
                                if (priorityFaces.All(x => x.Face != null))
                                {
                                    var p = ProjectionUtils.GetPointProjected(tstLine, editedPoint.Point);

                                    if (priorityFaces.Any(x => ProjectionUtils.GetPointProjected(tstLine, x.GetOrigin()).IsAlmostEqualTo(p)))
                                    {
                                        continue;
                                    }

                                    faces.Add(editedPoint);
                                    continue;
                                }
                            }

                            faces.Add(editedPoint);
                        }
                        else if (!faces.Any(x => x.Face != null && ProjectionUtils.PointProjectionOnPlane(x.GetNormal(), x.GetOrigin(), kvp.Value.First().GetOrigin()).IsAlmostEqualTo(kvp.Value.First().GetOrigin())))
                        {
                            faces.Add(kvp.Value.First());
                        }
                    }
                }
            }

            // The first items carry the priority faces, followed by bucket representatives in
            // ascending distance and then unmeasured references.
            return faces;
        }

        /// <summary>
        /// Returns true when no bucket member has a Reference equal to any priority face's
        /// Reference, and false as soon as one does. With no priority faces it returns true.
        /// </summary>
        private static bool IsIn(List<FaceAndReference> priorityFaces, KeyValuePair<double, List<FaceAndReference>> kvp)
        {
            var isIn = true;
         
            foreach (var pri in priorityFaces)
            {
                if (kvp.Value.Find(x => x.Reference == pri.Reference) != null)
                {
                    isIn = false;
                    break;
                }
            }

            return isIn;
        }
    }

}
