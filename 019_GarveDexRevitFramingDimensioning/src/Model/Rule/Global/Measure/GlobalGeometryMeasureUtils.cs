/*
 * Picks the edge end points of cut faces that should become witness references for slanted width
 * dimensions in Revit section views, and builds the priority orders used to sort side positions
 * and cuts. The slantwise methods share one pattern. They take two outer references, either from
 * the caller's priority list or from planar faces found along the search direction. They then take
 * each face's two most distant edges and project the four end points onto a line along the search
 * direction. A point is kept if it is new, lies on neither outer plane, and passes the stairs
 * check; the RA variants also keep on-plane points. The Total variants receive faces in groups and
 * can reduce a flagged group to its two extreme points. SlantwiseWidth and SlantwiseWidthTotal
 * fill a Measurement, while the RA variants return references or FaceAndReference lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarveDex.CollectionExtensions;
using GarveDex.Geometry;
using GarveDex.Geometry.Comparers;
using GarveDex.Geometry.DataClasses;
using GarveDex.GeometryAnalyzer;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Measure;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Global.Measure.CutParser;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Global.Measure.CutParser.Model;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Global.Measure.CutParser.Utils;
using GarveDex.Utilities;
using GarveDex.WorkshopDrawings.TextNote;
using Autodesk.Revit.DB;

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Global.Measure;

/// <summary>
/// Stateless helpers with no fields. Apart from their arguments, the slantwise methods read only
/// GLOBAL_DIMENSION_SETTINGS and the CutsDimensionManager debug flag.
/// </summary>
public static class GlobalGeometryMeasureUtils
{
    /// <summary>
    /// Returns a priority order for side positions (where items closer to the start have higher priority).
    /// If joinSideCutsTogether is true, returns a combined mask (combinedSide) so that all sides are treated as one.
    /// </summary>
    /// <param name="joinSideCutsTogether">If true, all input sides are merged into a single combined mask.</param>
    /// <returns>List of position masks ordered by priority.</returns>
    public static List<PositionType> ToSidesPriority(bool joinSideCutsTogether, bool isLeftRightMode = false)
    {
        // Result when joinSideCutsTogether is false: [Vertical, Horizontal, Left, Right, Top,
        // Bottom], or [Vertical, Horizontal, Top, Bottom, Left, Right] in left-right mode. Result
        // when it is true: a single entry Side|Left|Right|Top|Bottom in either mode, because all
        // three added entries are the same mask.
        List<PositionType> priority = new();

        // horizontalCombine starts as Vertical and verticalCombine as Horizontal, and they fill
        // the first two slots in that order.
        PositionType horizontalCombine = PositionType.Vertical;
        PositionType verticalCombine = PositionType.Horizontal;
        // Default order of the individual sides; it sets their priority only when sides are not
        // joined.
        List<PositionType> inputPositions = [ PositionType.Left, PositionType.Right, PositionType.Top, PositionType.Bottom ];

        if (isLeftRightMode)
        {
            // Left-right mode moves Top and Bottom ahead of Left and Right. The same four flags
            // are present, so the OR below yields the same mask in both modes.
            inputPositions = [ PositionType.Top, PositionType.Bottom, PositionType.Left, PositionType.Right ];
        }
        // None marks "not joined" and decides between the two tails added below.
        PositionType combinedSide = PositionType.None;
        if (joinSideCutsTogether)
        {
            // Seeds the OR with the first side and folds in the rest. The list always has four
            // entries here, so FirstOrDefault returns Left or Top, never the default value.
            PositionType combinedAll = inputPositions.FirstOrDefault();
            foreach (var side in inputPositions.Skip(1))
            {
                combinedAll |= side;
            }

            // Side is added to the four side flags, and the same mask is written to both combine
            // slots and combinedSide, so every slot ends up identical.
            var combined = PositionType.Side | combinedAll;
            combinedSide = combined;
            verticalCombine = combined;
            horizontalCombine = combined;
        }

        // The two combine slots always come first, ahead of any individual side.
        priority.Add(horizontalCombine);
        priority.Add(verticalCombine);
        if (combinedSide != PositionType.None)
        {
            priority.Add(combinedSide);
        }
        else
        {
            // Without joining, each side keeps its own slot after the two combine entries, in the
            // order chosen above.
            priority.AddRange(inputPositions);
        }
        // Removes repeated masks. In the joined case three identical entries were added and one
        // remains; in the unjoined case all six masks differ.
        priority = priority
            .DistinctByExt(x => x)
            .ToList();
        return priority;
    }

    public static List<PriorityItem<CutSorterConfigItem>> ToCutSortPriority(bool isLeftRightMode = false)
    {
        // Local per-face settings. With the values set here, front, back and side faces all join
        // dimensions between positions, which selects the fully joined branches below.
        var frontBackFace = new { IsEnabled = true, JoinDimensionsBetweenPositions = true, Position = DimensionElementsInViewPosition.Front };
        var backFace = new { IsEnabled = true, JoinDimensionsBetweenPositions = true, Position = DimensionElementsInViewPosition.Back };
        var sideFace = new { IsEnabled = true, JoinDimensionsBetweenPositions = true, Position = DimensionElementsInViewPosition.Sides };
        
        // Each CutSorterConfigItem takes a position first and a mask second. Slot 1 defaults to
        // Vertical with no mask, and slot 2 defaults to Horizontal masked by Vertical.
        var bottomTopSidesSortPriority = new PriorityItem<CutSorterConfigItem>(1, new CutSorterConfigItem(PositionType.Vertical, PositionType.None)); //(x,1) A =UP/DOWN
        var frontAndBackSortPriority =new PriorityItem<CutSorterConfigItem>(2, new CutSorterConfigItem(PositionType.Horizontal,PositionType.Vertical)); //(x,2) B = FRONT/BACK
        // Per-side fallback, used only when side dimensions are not joined: Right, Left, Top,
        // Bottom. Each mask holds Side plus every side listed before it.
        List<PriorityItem<CutSorterConfigItem>> sortConfigs = new List<PriorityItem<CutSorterConfigItem>>()
        {
            new(3, new CutSorterConfigItem(PositionType.Right, PositionType.Side)),
            new(4, new CutSorterConfigItem(PositionType.Left, PositionType.Side | PositionType.Right)),
            new(5, new CutSorterConfigItem(PositionType.Top, PositionType.Side | PositionType.Right | PositionType.Left)),
            new(6, new CutSorterConfigItem(PositionType.Bottom, PositionType.Side | PositionType.Right | PositionType.Left | PositionType.Top)),
        };
        if (isLeftRightMode)
        {
            // Left-right mode reorders the fallback to Top, Bottom, Right, Left, with masks
            // accumulating in the same way.
            sortConfigs = new List<PriorityItem<CutSorterConfigItem>>()
            {
                new(3,new CutSorterConfigItem(PositionType.Top, PositionType.Side) ),
                new(4,new CutSorterConfigItem(PositionType.Bottom, PositionType.Side | PositionType.Top) ),
                new(5,new CutSorterConfigItem(PositionType.Right, PositionType.Side | PositionType.Top | PositionType.Bottom) ),
                new(6,new CutSorterConfigItem(PositionType.Left, PositionType.Side | PositionType.Top | PositionType.Bottom | PositionType.Right) ),
            };
        }

        if (frontBackFace.JoinDimensionsBetweenPositions && backFace.JoinDimensionsBetweenPositions)
        {
            // When both front and back join, slots 1 and 2 become the same Side item, so up/down
            // and front/back cuts share one entry.
            bottomTopSidesSortPriority = new(1, new CutSorterConfigItem(PositionType.Side, PositionType.None)); //(x,1) A =UP/DOWN
            frontAndBackSortPriority = bottomTopSidesSortPriority; //(x,2) B = FRONT/BACK
        }
        
        PriorityItem<CutSorterConfigItem>? sideSortPriority = null;
        if (sideFace.JoinDimensionsBetweenPositions)
        {
            // Joining sides folds all four side flags into slot 3 with Side as its mask. The
            // branches below widen the item depending on which of front and back also join.
            sideSortPriority = new PriorityItem<CutSorterConfigItem>(3, new CutSorterConfigItem(PositionType.Left | PositionType.Right | PositionType.Top | PositionType.Bottom, PositionType.Side)); //(x,3)
            if (frontBackFace.JoinDimensionsBetweenPositions && backFace.JoinDimensionsBetweenPositions)
            {
                // Everything joins: slot 3 takes all sides plus Side with no mask, and slots 1 and
                // 2 are pointed at the same object. The final list therefore holds one entry after
                // the distinct step.
                sideSortPriority = new PriorityItem<CutSorterConfigItem>(3, new CutSorterConfigItem(PositionType.Left | PositionType.Right | PositionType.Top | PositionType.Bottom | PositionType.Side, PositionType.None)); //(x,3)
                
                bottomTopSidesSortPriority = frontAndBackSortPriority = sideSortPriority;
                
            } else if (frontBackFace.JoinDimensionsBetweenPositions)
            {
                // Only front joins: Vertical is merged into slot 3 with Horizontal as its mask,
                // and slot 1 is then replaced by this item.
                sideSortPriority = new PriorityItem<CutSorterConfigItem>(3, new CutSorterConfigItem(PositionType.Left | PositionType.Right | PositionType.Top | PositionType.Bottom | PositionType.Vertical, PositionType.Horizontal));
                if (isLeftRightMode)
                {
                    sideSortPriority = new PriorityItem<CutSorterConfigItem>(3, new CutSorterConfigItem(PositionType.Left | PositionType.Right | PositionType.Top | PositionType.Bottom | PositionType.Vertical, PositionType.Horizontal));
                }

                bottomTopSidesSortPriority = sideSortPriority;
            }
            else if (backFace.JoinDimensionsBetweenPositions)
            {
                // Only back joins: Horizontal is merged into slot 3 with Vertical as its mask, and
                // slot 2 is replaced by this item instead of slot 1.
                sideSortPriority = new PriorityItem<CutSorterConfigItem>(3, new CutSorterConfigItem(PositionType.Left | PositionType.Right | PositionType.Top | PositionType.Bottom | PositionType.Horizontal, PositionType.Vertical));
                
                if (isLeftRightMode)
                {
                    sideSortPriority = new PriorityItem<CutSorterConfigItem>(3, new CutSorterConfigItem(PositionType.Left | PositionType.Right | PositionType.Top | PositionType.Bottom | PositionType.Horizontal, PositionType.Vertical));
                    
                }
                frontAndBackSortPriority = sideSortPriority;
            }
        }
        
        // Order is slot 1, slot 2, then either the joined side item or the four per-side items.
        List<PriorityItem<CutSorterConfigItem>> priority = new List<PriorityItem<CutSorterConfigItem>>();
        priority.Add(bottomTopSidesSortPriority);
        priority.Add(frontAndBackSortPriority);
        // A non-null sideSortPriority means sides are joined, so the per-side fallback list is
        // discarded.
        if(sideSortPriority!=null)
            priority.Add(sideSortPriority);
        else
            priority.AddRange(sortConfigs);
        // Duplicates are found by comparing the inner items with CutSorterConfigItemComparer, not
        // the PriorityItem wrappers. Two wrappers holding equal items count once, and the numbers
        // 1 to 6 are not renumbered.
        priority = priority
            .DistinctByExt(x => x.Item, new CutSorterConfigItemComparer())
            .ToList();
        return priority;
    }

    /// <summary>
    /// Returns true when the element's category has a subcategory with the same name as the
    /// document's Stairs category. A null element, a null category, an empty subcategory set or any
    /// exception gives false.
    /// </summary>
    public static bool IsStairs(Element element)
    {
        try
        {
            // Every link of the chain is checked first. An empty subcategory set returns false
            // without looking up the stairs category.
            if (element != null && element.Category != null && element.Category.SubCategories != null &&
                element.Category.SubCategories.Size > 0)
            {
                // Fallback name, kept if the built-in stairs category cannot be read. Otherwise
                // the name the document reports for that category replaces it.
                string stairsCategoryName = "Stairs";
                try
                {
                    // Lookup failures are swallowed here so the fallback name is still used and
                    // the subcategory scan still runs.
                    Category cat = element
                        .Document.Settings.Categories[BuiltInCategory.OST_Stairs];
                    if (cat != null)
                    {
                        stairsCategoryName = cat.Name;
                    }
                }
                catch
                {
                }

                // The scan stops at the first match; null entries are skipped.
                foreach (Category subcat in element.Category.SubCategories)
                {
                    if (subcat != null)
                    {
                        // String == in C# is ordinal and case-sensitive, so the names must match
                        // exactly.
                        if (subcat.Name == stairsCategoryName)
                        {
                            return true;
                        }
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
    /// Builds the witness references across a slanted width: two outer references plus intermediate
    /// edge end points from each face in allFaces. Results go into measurement. A Revit Dimension
    /// along line is created only in debug mode; otherwise null is returned even when measurement
    /// holds points.
    /// </summary>
    public static Dimension SlantwiseWidth(ViewSection view, Transform t, Element element, Line line,
        List<Face> allFaces, XYZ searchDirection, XYZ perpendicularDirToDimension,
        List<FaceAndReference> priority, out Measurement measurement)
    {
        // The measurement is created before any work, so the out parameter is assigned on every
        // return path, including the exclusion path that later sets it to null.
        measurement = new Measurement(searchDirection, perpendicularDirToDimension);
        // A null transform counts as identity for the point projections. The raw t is still handed
        // to EdgeFinder.
        Transform outterT = t ?? Transform.Identity;
        // Planar faces along the search direction are always fetched but used only when priority
        // is null. First and Last throw on an empty list.
        List<PlanarFace> planarFaces = FacesUtilities.GetPlanarFacesByDirection(view, element, searchDirection,
                    out var transform, out GarveDex.ElementUtils.GeometryUtils.CopiedGeometryHelper _geometryHelper);

        // One finder serves all faces; its AllEdges is replaced before each face's
        // most-distant-edge query.
        EdgeFinder edgeFinder = new EdgeFinder(view, t, allFaces,true);

        ReferenceArray referenceArray = new ReferenceArray();

        FaceAndReference firstFar = null;
        FaceAndReference lastFar = null;
        // Outer references are the first and last entries of priority, or of the planar faces in
        // their returned order. Either list must be non-empty.
        if (priority == null)
        {
            firstFar = new FaceAndReference(planarFaces.First(), transform);
            lastFar = new FaceAndReference(planarFaces.Last(), transform);
        }
        else
        {
            firstFar = priority.First();
            lastFar = priority.Last();
        }

        // Planes of the outer faces. Candidates lying on either plane are skipped below, since the
        // outer references already cover those positions.
        Plane firstPlane = firstFar.GetPlane();
        Plane secondPlane = lastFar.GetPlane();
        // Computed once per call, because the stairs check needs it for every candidate point.
        bool isStairs = IsStairs(element);
        bool isFirstFaceInCut = true;
        bool isSecondFace = false;

        // isFirstFaceInCut is true only while the first of several faces is processed. With a
        // single face it starts false, so a ray hitting that face never rejects its points.
        if (allFaces.Count == 1)
        {
            isFirstFaceInCut = false;
        }

        // Outer references go in first. The array then has exactly two entries if no intermediate
        // point survives, and the exclusion test at the end relies on that count.
        referenceArray.Append(firstFar.Reference);
        referenceArray.Append(lastFar.Reference);
        // Outer references carry no edge point, so their positions come from
        // CutsDimensionManager.GetPointWhenUnknown.
        measurement.Add(CutsDimensionManager.GetPointWhenUnknown(firstFar), firstFar.Reference);
        measurement.Add(CutsDimensionManager.GetPointWhenUnknown(lastFar), lastFar.Reference);
        // Projected positions already taken. A later candidate within IsAlmostEqualTo tolerance of
        // one of them is skipped, so each position along the search direction yields at most one
        // reference.
        List<XYZ> usedPoints = new List<XYZ>();

        // Unbound line through the origin along searchDirection. Projecting onto it reduces each
        // point to its position along that direction, so points that differ only across the
        // direction compare equal.
        var cutLineSlantwise =
            LineUtils.NewLineUnbound(XYZ.Zero, searchDirection);

        // faceIndex reaches 2 right after the first face, and that value marks the second face for
        // the stairs test.
        int faceIndex = 1;
        foreach (Face face in allFaces)
        {
            // The finder picks its pair from this face's edges only.
            edgeFinder.AllEdges = FaceUtils.GetEdges(face);

            Edge firstEdge = null, lastEdge = null;
            edgeFinder.GetMostDistantEdges(ref firstEdge, ref lastEdge);

            // A face for which the finder returns no pair adds nothing, but it still advances the
            // face counters below.
            if ((firstEdge != null) && (lastEdge != null))
            {
                // Orders the pair so firstEdge starts behind lastEdge along searchDirection.
                // Example: start points (0,0,0) and (1,0,0) give the vector (1,0,0); with
                // direction (-1,0,0) the dot product is -1, so the edges swap.
                if (VectorUtils.GetVector(firstEdge.Evaluate(0), lastEdge.Evaluate(0)).DotProduct(searchDirection) < 0)
                {
                    Edge tmp = firstEdge;
                    firstEdge = lastEdge;
                    lastEdge = tmp;
                }

                // Four candidates, the start and end of each edge, are transformed by outterT and
                // projected onto the direction line. The measurement stores the untransformed
                // Evaluate point, while deduplication uses the projection.
                var e1p = ProjectionUtils.GetPointProjected(cutLineSlantwise, outterT.OfPoint(firstEdge.Evaluate(0)));
                var e2p = ProjectionUtils.GetPointProjected(cutLineSlantwise, outterT.OfPoint(lastEdge.Evaluate(0)));
                var e1p2 = ProjectionUtils.GetPointProjected(cutLineSlantwise, outterT.OfPoint(firstEdge.Evaluate(1)));
                var e2p2 = ProjectionUtils.GetPointProjected(cutLineSlantwise, outterT.OfPoint(lastEdge.Evaluate(1)));


                // A candidate counts as on a plane when the distance to its own projection on that
                // plane is zero within the DoubleUtilities tolerance. The test is applied to the
                // projected point.
                bool e1pOnLast =
                    DoubleUtilities.IsDoublesEqual(0,
                        ProjectionUtils.PointProjectionOnPlane(secondPlane, e1p).DistanceTo(e1p));
                bool e2pOnLast =
                    DoubleUtilities.IsDoublesEqual(0,
                        ProjectionUtils.PointProjectionOnPlane(secondPlane, e2p).DistanceTo(e2p));
                bool e1pOnFirst =
                    DoubleUtilities.IsDoublesEqual(0,
                        ProjectionUtils.PointProjectionOnPlane(firstPlane, e1p).DistanceTo(e1p));
                bool e2pOnFirst =
                    DoubleUtilities.IsDoublesEqual(0,
                        ProjectionUtils.PointProjectionOnPlane(firstPlane, e2p).DistanceTo(e2p));
                bool e1p2OnLast =
                    DoubleUtilities.IsDoublesEqual(0,
                        ProjectionUtils.PointProjectionOnPlane(secondPlane, e1p2).DistanceTo(e1p2));
                bool e2p2OnLast =
                    DoubleUtilities.IsDoublesEqual(0,
                        ProjectionUtils.PointProjectionOnPlane(secondPlane, e2p2).DistanceTo(e2p2));
                bool e1p2OnFirst =
                    DoubleUtilities.IsDoublesEqual(0,
                        ProjectionUtils.PointProjectionOnPlane(firstPlane, e1p2).DistanceTo(e1p2));
                bool e2p2OnFirst =
                    DoubleUtilities.IsDoublesEqual(0,
                        ProjectionUtils.PointProjectionOnPlane(firstPlane, e2p2).DistanceTo(e2p2));

                // A candidate is kept only if it lies on neither outer plane, is not already used,
                // and passes the stairs check. Because && short-circuits, the ray test runs only
                // for otherwise accepted points.
                if (!e1pOnLast && !e1pOnFirst && !usedPoints.Any(x => x.IsAlmostEqualTo(e1p)) && CheckForStairsSituation(isStairs, firstEdge.Evaluate(0), allFaces, face,
                        view.Document, perpendicularDirToDimension, outterT, isFirstFaceInCut, isSecondFace))
                {
                    // The edge end-point reference is what a dimension attaches to. usedPoints
                    // records the projected position so the same place is not referenced twice.
                    referenceArray.Append(firstEdge.GetEndPointReference(0));
                    measurement.Add(firstEdge.Evaluate(0), firstEdge.GetEndPointReference(0));
                    usedPoints.Add(e1p);
                }

                // Start of the last edge, tested the same way. Its projection is checked against
                // points just added from firstEdge.
                if (!e2pOnLast && !e2pOnFirst && !usedPoints.Any(x => x.IsAlmostEqualTo(e2p)) && CheckForStairsSituation(isStairs, lastEdge.Evaluate(0), allFaces, face, view.Document,
                        perpendicularDirToDimension, outterT, isFirstFaceInCut, isSecondFace))
                {
                    referenceArray.Append(lastEdge.GetEndPointReference(0));
                    measurement.Add(lastEdge.Evaluate(0), lastEdge.GetEndPointReference(0));
                    usedPoints.Add(e2p);
                }

                // End points at parameter 1 follow the start points, so when a start and an end
                // project to the same place, the start's reference wins.
                if (!e1p2OnLast && !e1p2OnFirst && !usedPoints.Any(x => x.IsAlmostEqualTo(e1p2)) &&
                    CheckForStairsSituation(isStairs, firstEdge.Evaluate(1), allFaces, face, view.Document,
                        perpendicularDirToDimension, outterT, isFirstFaceInCut, isSecondFace))
                {
                    referenceArray.Append(firstEdge.GetEndPointReference(1));
                    measurement.Add(firstEdge.Evaluate(1), firstEdge.GetEndPointReference(1));
                    usedPoints.Add(e1p2);
                }

                // End of the last edge, the fourth and final candidate of this face.
                if (!e2p2OnLast && !e2p2OnFirst && !usedPoints.Any(x => x.IsAlmostEqualTo(e2p2)) &&
                    CheckForStairsSituation(isStairs, lastEdge.Evaluate(1), allFaces, face, view.Document,
                        perpendicularDirToDimension, outterT, isFirstFaceInCut, isSecondFace))
                {
                    referenceArray.Append(lastEdge.GetEndPointReference(1));
                    measurement.Add(lastEdge.Evaluate(1), lastEdge.GetEndPointReference(1));
                    usedPoints.Add(e2p2);
                }
            }

            // Counters update after every face, whether or not it produced edges. The first face
            // is cleared immediately, and the second face is flagged only on its own iteration.
            faceIndex++;
            isSecondFace = (faceIndex == 2);
            isFirstFaceInCut = false;
        }

        // With the exclusion setting on, two references means only the outer pair survived, which
        // would span just the outer extent. In that case both the measurement and the return value
        // are null.
        if (GLOBAL_DIMENSION_SETTINGS.EXCLUDE_DIMESIONS_EQUAL_TO_GABARIT && referenceArray.Size == 2)
        {
            measurement = null;
            return null;
        }

        Dimension dim = null;
        // Creating a Dimension modifies the document, so in this mode the call must run inside an
        // open Revit transaction.
        if (CutsDimensionManager.CreateDebugDimensionsOldWay)
        {
            dim = view.Document.Create.NewDimension(view, line, referenceArray);
        }

        // Outside debug mode this is null, and callers must rely on measurement.
        return dim;
    }

    /// <summary>
    /// Same selection as SlantwiseWidth, but faces come in groups. Item1 of each group says whether
    /// the group is reduced to its two extreme points along searchDirection. Outer references are
    /// added first, and each group's references are appended only after the whole group is
    /// processed.
    /// </summary>
    public static Dimension SlantwiseWidthTotal(ViewSection view, Transform t, Element element, Line line,
        List<Tuple<bool, List<Face>>> allFacesGrouped, XYZ searchDirection, XYZ perpendicularDirToDimension,
        List<FaceAndReference> priority, out Measurement measurement)
    {
        measurement = new Measurement(searchDirection, perpendicularDirToDimension);
        Transform outterT = t ?? Transform.Identity;
        
        // Only the transform and the outer faces are needed from this call. The geometry helper is
        // discarded.
        List<PlanarFace> planarFaces = FacesUtilities.GetPlanarFacesByDirection(view, element, searchDirection,
                    out var transform, out _);

        // Unlike SlantwiseWidth, the finder is built without a face list; AllEdges is set per face
        // below.
        EdgeFinder edgeFinder = new EdgeFinder(view, t, true);

        ReferenceArray referenceArray = new ReferenceArray();

        FaceAndReference firstFar = null;
        FaceAndReference lastFar = null;

        // Same outer-reference rule as SlantwiseWidth: priority wins when given, and the chosen
        // list must be non-empty.
        if (priority == null)
        {
            firstFar = new FaceAndReference(planarFaces.First(), transform);
            lastFar = new FaceAndReference(planarFaces.Last(), transform);
        }
        else
        {
            firstFar = priority.First();
            lastFar = priority.Last();
        }

        // Outer references lead the array, so a count of two at the end means no group added
        // anything.
        referenceArray.Append(firstFar.Reference);
        referenceArray.Append(lastFar.Reference);
        measurement.Add(CutsDimensionManager.GetPointWhenUnknown(firstFar),firstFar.Reference);
        measurement.Add(CutsDimensionManager.GetPointWhenUnknown(lastFar),lastFar.Reference);

        Plane firstPlane = firstFar.GetPlane();
        Plane secondPlane = lastFar.GetPlane();
        bool isStairs = IsStairs(element);
        // usedPoints is shared across all groups, so a position taken by one group is not offered
        // again to a later one.
        List<XYZ> usedPoints = new List<XYZ>();

        var cutLineSlantwise =
            LineUtils.NewLineUnbound(XYZ.Zero, searchDirection);
        
        // Projections of the outer plane origins onto the direction line. Grouped handling
        // compares candidates against them to recognise points at the outer extent.
        XYZ firstEdgeProjected =
            ProjectionUtils.GetPointProjected(cutLineSlantwise, firstPlane.Origin);
        XYZ lastEdgeProjected =
            ProjectionUtils.GetPointProjected(cutLineSlantwise, secondPlane.Origin);
        
        foreach (var tuple in allFacesGrouped)
        {
            // The stairs flags reset for every group, so each group's first face counts as the
            // first face in its cut.
            var isFirstFaceInCut = true;
            var isSecondFace = false;
            // A one-face group never sets isFirstFaceInCut, matching the single-face rule of
            // SlantwiseWidth.
            if (tuple.Item2.Count == 1)
            {
                isFirstFaceInCut = false;
            }

            var faceIndex = 1;
            // This group's candidates as (projected position, reference). They are held until the
            // group ends, because grouped handling must see them all to find the extremes.
            List<Tuple<XYZ,Reference>> tmpProcessedReferences = [];
            foreach (var face in tuple.Item2)
            {
                edgeFinder.AllEdges = FaceUtils.GetEdges(face);

                Edge firstEdge = null, lastEdge = null;
                // The most distant edges are chosen within each face separately, and the group
                // combines them afterwards.
                edgeFinder.GetMostDistantEdges(ref firstEdge, ref lastEdge);

                if ((firstEdge != null) && (lastEdge != null))
                {
                    // Same ordering rule as SlantwiseWidth: after the swap, firstEdge starts
                    // behind lastEdge along searchDirection.
                    if (VectorUtils.GetVector(firstEdge.Evaluate(0), lastEdge.Evaluate(0))
                            .DotProduct(searchDirection) < 0)
                    {
                        Edge tmp = firstEdge;
                        firstEdge = lastEdge;
                        lastEdge = tmp;
                    }

                    // Projections use outterT exactly as in SlantwiseWidth, so positions from the
                    // different methods are comparable.
                    var e1p = ProjectionUtils.GetPointProjected(cutLineSlantwise, outterT.OfPoint(firstEdge.Evaluate(0)));
                    var e2p = ProjectionUtils.GetPointProjected(cutLineSlantwise, outterT.OfPoint(lastEdge.Evaluate(0)));
                    var e1p2 = ProjectionUtils.GetPointProjected(cutLineSlantwise, outterT.OfPoint(firstEdge.Evaluate(1)));
                    var e2p2 = ProjectionUtils.GetPointProjected(cutLineSlantwise, outterT.OfPoint(lastEdge.Evaluate(1)));


                    // On-plane flags are computed as before and gate the first acceptance pass.
                    var e1pOnLast =
                        DoubleUtilities.IsDoublesEqual(0,
                            ProjectionUtils.PointProjectionOnPlane(secondPlane, e1p).DistanceTo(e1p));
                    var e2pOnLast =
                        DoubleUtilities.IsDoublesEqual(0,
                            ProjectionUtils.PointProjectionOnPlane(secondPlane, e2p).DistanceTo(e2p));
                    var e1pOnFirst =
                        DoubleUtilities.IsDoublesEqual(0,
                            ProjectionUtils.PointProjectionOnPlane(firstPlane, e1p).DistanceTo(e1p));
                    var e2pOnFirst =
                        DoubleUtilities.IsDoublesEqual(0,
                            ProjectionUtils.PointProjectionOnPlane(firstPlane, e2p).DistanceTo(e2p));
                    var e1p2OnLast =
                        DoubleUtilities.IsDoublesEqual(0,
                            ProjectionUtils.PointProjectionOnPlane(secondPlane, e1p2).DistanceTo(e1p2));
                    var e2p2OnLast =
                        DoubleUtilities.IsDoublesEqual(0,
                            ProjectionUtils.PointProjectionOnPlane(secondPlane, e2p2).DistanceTo(e2p2));
                    var e1p2OnFirst =
                        DoubleUtilities.IsDoublesEqual(0,
                            ProjectionUtils.PointProjectionOnPlane(firstPlane, e1p2).DistanceTo(e1p2));
                    var e2p2OnFirst =
                        DoubleUtilities.IsDoublesEqual(0,
                            ProjectionUtils.PointProjectionOnPlane(firstPlane, e2p2).DistanceTo(e2p2));
                        
                        
                    // Same acceptance test as SlantwiseWidth, but the stairs ray is tested only
                    // against this group's faces.
                    if (!e1pOnLast && !e1pOnFirst && !usedPoints.Any(x => x.IsAlmostEqualTo(e1p)) && CheckForStairsSituation(isStairs, firstEdge.Evaluate(0),
                            tuple.Item2, face, view.Document,
                            perpendicularDirToDimension, outterT, isFirstFaceInCut, isSecondFace))
                    {
                        // The projected point is stored here, not the edge point, so both the
                        // later sort and the measurement use positions on the direction line.
                        tmpProcessedReferences.Add(new Tuple<XYZ, Reference>(e1p, firstEdge.GetEndPointReference(0)));
                        usedPoints.Add(e1p);
                    }

                    // Candidates are deduplicated against usedPoints from every group processed so
                    // far, not only this one.
                    if (!e2pOnLast && !e2pOnFirst && !usedPoints.Any(x => x.IsAlmostEqualTo(e2p)) && CheckForStairsSituation(isStairs, lastEdge.Evaluate(0),
                            tuple.Item2, face, view.Document,
                            perpendicularDirToDimension, outterT, isFirstFaceInCut, isSecondFace))
                    {
                        tmpProcessedReferences.Add(new Tuple<XYZ, Reference>(e2p, lastEdge.GetEndPointReference(0)));
                        usedPoints.Add(e2p);
                    }

                    if (!e1p2OnLast && !e1p2OnFirst && !usedPoints.Any(x => x.IsAlmostEqualTo(e1p2)) &&
                        CheckForStairsSituation(isStairs, firstEdge.Evaluate(1),
                            tuple.Item2, face, view.Document,
                            perpendicularDirToDimension, outterT, isFirstFaceInCut, isSecondFace))
                    {
                        tmpProcessedReferences.Add(new Tuple<XYZ, Reference>(e1p2, firstEdge.GetEndPointReference(1)));
                        usedPoints.Add(e1p2);
                    }

                    if (!e2p2OnLast && !e2p2OnFirst && !usedPoints.Any(x => x.IsAlmostEqualTo(e2p2)) &&
                        CheckForStairsSituation(isStairs, lastEdge.Evaluate(1), tuple.Item2,
                            face, view.Document, perpendicularDirToDimension, outterT, isFirstFaceInCut,
                            isSecondFace))
                    {
                        tmpProcessedReferences.Add(new Tuple<XYZ, Reference>(e2p2, lastEdge.GetEndPointReference(1)));
                        usedPoints.Add(e2p2);
                    }

                    // Special handling for grouped faces: combine within group and pick extremes only
                    if (tuple.Item1)
                    {
                        // Boundary points are added at most once per group
                        if (!tmpProcessedReferences.Any(x => x.Item1.IsAlmostEqualTo(e1p)))
                        {
                            // A candidate re-enters here only when its projection equals a
                            // projected outer origin. It is checked against this group's list
                            // rather than usedPoints, so a position used by an earlier group can
                            // still join. It must also pass the stairs check.
                            if (firstEdgeProjected.IsAlmostEqualTo(e1p) || lastEdgeProjected.IsAlmostEqualTo(e1p))
                            {
                                if (CheckForStairsSituation(isStairs, firstEdge.Evaluate(0),
                                        tuple.Item2, face, view.Document,
                                        perpendicularDirToDimension, outterT, isFirstFaceInCut, isSecondFace))
                                {
                                    tmpProcessedReferences.Add(new Tuple<XYZ, Reference>(e1p,
                                        firstEdge.GetEndPointReference(0)));
                                    usedPoints.Add(e1p);
                                }
                            }
                        }

                        // Start of the last edge, tested for the outer-extent case.
                        if (!tmpProcessedReferences.Any(x => x.Item1.IsAlmostEqualTo(e2p)))
                        {
                            if (firstEdgeProjected.IsAlmostEqualTo(e2p) || lastEdgeProjected.IsAlmostEqualTo(e2p))

                            {
                                if (CheckForStairsSituation(isStairs, lastEdge.Evaluate(0),
                                        tuple.Item2, face, view.Document,
                                        perpendicularDirToDimension, outterT, isFirstFaceInCut, isSecondFace))
                                {
                                    tmpProcessedReferences.Add(new Tuple<XYZ, Reference>(e2p,
                                        lastEdge.GetEndPointReference(0)));
                                    usedPoints.Add(e2p);
                                }
                            }
                        }

                        // End of the first edge, tested for the outer-extent case.
                        if (!tmpProcessedReferences.Any(x => x.Item1.IsAlmostEqualTo(e1p2)))
                        {
                            if (firstEdgeProjected.IsAlmostEqualTo(e1p2) || lastEdgeProjected.IsAlmostEqualTo(e1p2))
                            {
                                if (CheckForStairsSituation(isStairs, firstEdge.Evaluate(1),
                                        tuple.Item2, face, view.Document,
                                        perpendicularDirToDimension, outterT, isFirstFaceInCut, isSecondFace))
                                {
                                    tmpProcessedReferences.Add(new Tuple<XYZ, Reference>(e1p2,
                                        firstEdge.GetEndPointReference(1)));
                                    usedPoints.Add(e1p2);
                                }
                            }
                        }

                        // End of the last edge, completing the four boundary checks for this face.
                        if (!tmpProcessedReferences.Any(x => x.Item1.IsAlmostEqualTo(e2p2)))
                        {
                            if (firstEdgeProjected.IsAlmostEqualTo(e2p2) || lastEdgeProjected.IsAlmostEqualTo(e2p2))
                            {
                                if (CheckForStairsSituation(isStairs, lastEdge.Evaluate(1), tuple.Item2,
                                        face, view.Document, perpendicularDirToDimension, outterT, isFirstFaceInCut,
                                        isSecondFace))
                                {
                                    tmpProcessedReferences.Add(new Tuple<XYZ, Reference>(e2p2, lastEdge.GetEndPointReference(1)));
                                    usedPoints.Add(e2p2);
                                }
                            }
                        }
                    }
                }

                faceIndex++;
                isSecondFace = (faceIndex == 2);
                isFirstFaceInCut = false;
            }

            // A group with no candidates adds nothing and is skipped.
            if (CollectionUtils.IsNullOrEmptyIList(tmpProcessedReferences)) continue;
            // An ungrouped set appends every candidate in the order collected, face by face.
            if (!tuple.Item1)
            {
                foreach (var tmpProcessedReference in tmpProcessedReferences)
                {
                    // The reference and its projected position go in together, so the array and
                    // the measurement stay in step.
                    referenceArray.Append(tmpProcessedReference.Item2);
                    measurement?.Add(tmpProcessedReference.Item1, tmpProcessedReference.Item2);
                }
            }
            else
            {
                // Any exception while sorting or appending is swallowed and drops the remaining
                // extremes of this group.
                try
                {
                    // Orders the candidates by position along searchDirection and keeps the first
                    // and last. A boundary entry may take either slot and is then skipped, not
                    // replaced. Example: projected positions 0, 2 and 5, where 0 equals the first
                    // outer origin, give only the reference at 5.
                    XYZ_ByDirectionComparer firstSorter = new XYZ_ByDirectionComparer(searchDirection, false);
                    tmpProcessedReferences =
                        tmpProcessedReferences.OrderBy(x => x.Item1, firstSorter).ToList();
                    // The list is non-empty here because of the check above, so FirstOrDefault
                    // returns an entry.
                    var firstReference = tmpProcessedReferences.FirstOrDefault();
                    if (!firstEdgeProjected.IsAlmostEqualTo(firstReference.Item1) &&
                        !lastEdgeProjected.IsAlmostEqualTo(firstReference.Item1))
                    {
                        referenceArray.Append(firstReference.Item2);
                        measurement?.Add(firstReference.Item1, firstReference.Item2);
                    }

                    // The opposite extreme is subject to the same boundary skip.
                    var lastReference = tmpProcessedReferences.LastOrDefault();
                    if (!firstEdgeProjected.IsAlmostEqualTo(lastReference.Item1) &&
                        !lastEdgeProjected.IsAlmostEqualTo(lastReference.Item1))
                    {
                        referenceArray.Append(lastReference.Item2);
                        measurement?.Add(lastReference.Item1, lastReference.Item2);
                    }
                }
                catch
                {
                }
            }
        }

        // Same exclusion as SlantwiseWidth. A count of two means every group was empty or skipped.
        if (GLOBAL_DIMENSION_SETTINGS.EXCLUDE_DIMESIONS_EQUAL_TO_GABARIT && referenceArray.Size == 2)
        {
            measurement = null;
            return null;
        }

        Dimension dim = null;
        if (CutsDimensionManager.CreateDebugDimensionsOldWay)
        {
            // Debug-only creation; like SlantwiseWidth, it needs an open transaction.
            dim = view.Document.Create.NewDimension(view, line, referenceArray);
        }

        // Null unless debug mode created a Dimension. The measurement carries the result
        // otherwise.
        return dim;
    }
    
     /// <summary>
     /// Overload for FaceAndReference lists. It keeps a point unless the element is stairs and the
     /// ray test reports a hit. An exception in the test also keeps the point.
     /// </summary>
     public static bool CheckForStairsSituation(bool isStairs,
            XYZ currentPoint, List<FaceAndReference> faces, FaceAndReference currentFace, Document doc,
            XYZ perpendicularDirToDimension, Transform t, bool isFirstFaceInCut, bool isSecondFace)
        {
            try
            {
                if (isStairs)
                {
                    // true from the ray test means the point is rejected, hence the negation.
                    return !WouldIntersdectCutItself(faces, currentFace.Face, currentPoint, doc,
                        perpendicularDirToDimension, t, isFirstFaceInCut, isSecondFace);
                }
            }
            catch
            {
            }

            return true;
        }
        
        /// <summary>
        /// Face-list overload, called by the slantwise methods. It applies the same rule, and true
        /// means keep the point.
        /// </summary>
        public static bool CheckForStairsSituation(bool isStairs,
            XYZ currentPoint, List<Face> faces, Face currentFace, Document doc,
            XYZ perpendicularDirToDimension, Transform t, bool isFirstFaceInCut, bool isSecondFace)
        {
            try
            {
                if (isStairs)
                {
                    // Non-stairs elements skip the ray test entirely and fall through to true.
                    return !WouldIntersdectCutItself(faces, currentFace, currentPoint, doc,
                        perpendicularDirToDimension, t, isFirstFaceInCut, isSecondFace);
                }
            }
            catch
            {
            }

            return true;
        }
        /// <summary>
        /// Stairs ray test. The start is currentPoint nudged 0.001 along the current face's normal.
        /// From there a bounded line of length 100 runs along perpendicularDirToDimension, mapped
        /// by the inverse of t. Returns true when the line hits another face, or hits its own face
        /// while that face is the first in a multi-face cut. For the second face it also tests a
        /// ray from the first face's normal against that first face.
        /// </summary>
        public static bool WouldIntersdectCutItself(List<Face> faces, Face curentFace, XYZ currentPoint ,Document doc,XYZ perpendicularDirToDimension, Transform t,bool isFirstFaceInCut, bool isSecondFace)
        {
            try
            {
                if (t == null)
                {
                    // A null transform leaves the direction as given.
                    t = Transform.Identity;
                }

                
                var ctPoint = currentPoint;
                var far = new FaceAndReference(curentFace);
                // The normal is evaluated at the face's origin, not at the point, and the start
                // moves 0.001 internal length units along it.
                XYZ normal = ctPoint + (FaceUtils.GetNormal(curentFace, far.GetOrigin()) * 0.001);

                // Only the direction is mapped by t.Inverse; the start point is used as passed.
                // The length of 100 is in internal length units.
                var line = LineUtils.NewLineBound(normal, normal + (t.Inverse.OfVector(perpendicularDirToDimension) * 100));



                // The loop stops at the first face that yields a rejecting hit. A hit on the
                // current face when it is not the first in the cut does not stop it.
                foreach (var face in faces)
                {
                    // A null or empty intersection result counts as no hit.
                    var intersections = IntersectionUtils.GetIntersections(line, face);
                    if (intersections != null && intersections.Count > 0)
                    {
                        // Faces are compared by their stable reference strings, so separate Face
                        // objects for the same geometry count as one face.
                        if (face.Reference.ConvertToStableRepresentation(doc) !=
                            curentFace.Reference.ConvertToStableRepresentation(doc))
                        {
                            return true;
                        }

                        // A hit on its own face rejects the point only for the first face in a
                        // cut.
                        if (isFirstFaceInCut)
                        {
                            return true;
                        }
                    }
                }

                if (isSecondFace)
                {
                    // The second face is also tested with a ray built from the first face's
                    // normal, cast against that first face only.
                    var lctPoint = currentPoint;
                    var lfar = new FaceAndReference(faces[0]);
                    XYZ lnormal = lctPoint + (FaceUtils.GetNormal(faces[0], lfar.GetOrigin()) * 0.001);

                    var lline = LineUtils.NewLineBound(lnormal,
                        lnormal + (t.Inverse.OfVector(perpendicularDirToDimension) * 100));
                    // Any hit here returns true and rejects the point.
                    var lintersections = IntersectionUtils.GetIntersections(lline, faces[0]);
                    if (lintersections != null && lintersections.Count > 0)
                    {
                        return true;
                    }
                }
            }
            catch
            {
                // ignored
            }

            // No hit, or any exception during the geometry queries, returns false, which keeps the
            // point.
            return false;
        }   
        
        /// <summary>
        /// Same logic for FaceAndReference lists. Each entry's Face is tested, and faces[0] itself
        /// supplies the origin for the second-face ray.
        /// </summary>
        public static bool WouldIntersdectCutItself(List<FaceAndReference> faces, Face curentFace,
            XYZ currentPoint, Document doc, XYZ perpendicularDirToDimension, Transform t, bool isFirstFaceInCut,
            bool isSecondFace)
        {
            try
            {
                if (t == null)
                {
                    t = Transform.Identity;
                }


                var ctPoint = currentPoint;
                var far = new FaceAndReference(curentFace);
                XYZ normal = ctPoint + (FaceUtils.GetNormal(curentFace, far.GetOrigin()) * 0.001);

                // Start offset, length and transform handling match the Face-list overload.
                var line = LineUtils.NewLineBound(normal,
                    normal + (t.Inverse.OfVector(perpendicularDirToDimension) * 100));

                foreach (var face in faces)
                {
                    // The Face inside each entry is intersected, while references are compared
                    // through the entry's own Reference.
                    var intersections = IntersectionUtils.GetIntersections(line, face.Face);
                    if (intersections != null && intersections.Count > 0)
                    {
                        if (face.Reference.ConvertToStableRepresentation(doc) !=
                            curentFace.Reference.ConvertToStableRepresentation(doc))
                        {
                            return true;
                        }

                        if (isFirstFaceInCut)
                        {
                            return true;
                        }
                    }
                }

                if (isSecondFace)
                {
                    var lctPoint = currentPoint;
                    // The first entry's origin is used directly, instead of wrapping the face
                    // again.
                    var lfar = faces[0];
                    XYZ lnormal = lctPoint + (FaceUtils.GetNormal(faces[0].Face, lfar.GetOrigin()) * 0.001);

                    var lline = LineUtils.NewLineBound(lnormal,
                        lnormal + (t.Inverse.OfVector(perpendicularDirToDimension) * 100));
                    // Only the first entry's face is tested for the second-face ray.
                    var lintersections = IntersectionUtils.GetIntersections(lline, faces[0].Face);
                    if (lintersections != null && lintersections.Count > 0)
                    {
                        return true;
                    }
                }
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// Reference-array variant. It runs the same edge walk as SlantwiseWidth, but adds no outer
        /// references and builds no measurement. Each point accepted in the main loop is also
        /// returned in fars as a FaceAndReference holding the projected position and solidGUID.
        /// </summary>
        public static ReferenceArray SlantwiseWidthRA(out List<FaceAndReference> fars, ViewSection view, Transform t, Element element,
            Line line, List<Face> allFaces, XYZ searchDirection, XYZ perpendicularDirToDimension,
            List<FaceAndReference> priority = null, bool isWidth = false, string solidGUID = "")
        {
            // With all true, the first clause of every acceptance test below holds, so points on
            // the outer planes are kept. Only repetition and the stairs check filter candidates.
            bool all = true;
            // fars is assigned first, so the out parameter is set even if a later step throws.
            fars = new List<FaceAndReference>();
            
            Transform outterT = t ?? Transform.Identity;
            List<PlanarFace> planarFaces = FacesUtilities.GetPlanarFacesByDirection(view, element, searchDirection,
                    out var transform, out var _geometryHelper);

            // The finder is given the full face list, as in SlantwiseWidth.
            EdgeFinder edgeFinder = new EdgeFinder(view, t, allFaces, true);

            ReferenceArray referenceArray = new ReferenceArray();

            FaceAndReference firstFar = null;
            FaceAndReference lastFar = null;
            // Outer faces still come from priority or the planar-face lookup, and the chosen list
            // must be non-empty.
            if (priority == null)
            {
                firstFar = new FaceAndReference(planarFaces.First(), transform);
                lastFar = new FaceAndReference(planarFaces.Last(), transform);
            }
            else
            {
                firstFar = priority.First();
                lastFar = priority.Last();
            }

            Plane firstPlane = firstFar.GetPlane();
            Plane secondPlane = lastFar.GetPlane();
            bool isStairs = IsStairs(element);
            bool isFirstFaceInCut = true;
            bool isSecondFace = false;


            if (allFaces.Count == 1)
            {
                isFirstFaceInCut = false;
            }


            // Shared by the main loop and the single-face pass below, so the pass cannot repeat a
            // position already taken.
            List<XYZ> usedPoints = new List<XYZ>();

            var cutLineSlantwise =
                LineUtils.NewLineUnbound(XYZ.Zero, searchDirection);

            // Counts faces processed plus one; the value 2 flags the second face for the stairs
            // check.
            int facesInCutUsed = 1;
            foreach (Face face in allFaces)
            {
                edgeFinder.AllEdges = FaceUtils.GetEdges(face);

                Edge firstEdge = null, lastEdge = null;
                edgeFinder.GetMostDistantEdges(ref firstEdge, ref lastEdge);

                // A face without a most-distant pair adds nothing but still advances the counters.
                if ((firstEdge != null) && (lastEdge != null))
                {
                    // Same swap rule as SlantwiseWidth: firstEdge ends up behind lastEdge along
                    // searchDirection.
                    if (VectorUtils.GetVector(firstEdge.Evaluate(0), lastEdge.Evaluate(0)).DotProduct(searchDirection) <
                        0)
                    {
                        Edge tmp = firstEdge;
                        firstEdge = lastEdge;
                        lastEdge = tmp;
                    }


                    // Candidates are the four projected end points, transformed by outterT first.
                    var e1p = ProjectionUtils.GetPointProjected(cutLineSlantwise, outterT.OfPoint(firstEdge.Evaluate(0)));
                    var e2p = ProjectionUtils.GetPointProjected(cutLineSlantwise, outterT.OfPoint(lastEdge.Evaluate(0)));
                    var e1p2 = ProjectionUtils.GetPointProjected(cutLineSlantwise, outterT.OfPoint(firstEdge.Evaluate(1)));
                    var e2p2 = ProjectionUtils.GetPointProjected(cutLineSlantwise, outterT.OfPoint(lastEdge.Evaluate(1)));


                    var e1pOnLast =
                        DoubleUtilities.IsDoublesEqual(0,
                            ProjectionUtils.PointProjectionOnPlane(secondPlane, e1p).DistanceTo(e1p));
                    var e2pOnLast =
                        DoubleUtilities.IsDoublesEqual(0,
                            ProjectionUtils.PointProjectionOnPlane(secondPlane, e2p).DistanceTo(e2p));
                    var e1pOnFirst =
                        DoubleUtilities.IsDoublesEqual(0,
                            ProjectionUtils.PointProjectionOnPlane(firstPlane, e1p).DistanceTo(e1p));
                    var e2pOnFirst =
                        DoubleUtilities.IsDoublesEqual(0,
                            ProjectionUtils.PointProjectionOnPlane(firstPlane, e2p).DistanceTo(e2p));
                    var e1p2OnLast =
                        DoubleUtilities.IsDoublesEqual(0,
                            ProjectionUtils.PointProjectionOnPlane(secondPlane, e1p2).DistanceTo(e1p2));
                    var e2p2OnLast =
                        DoubleUtilities.IsDoublesEqual(0,
                            ProjectionUtils.PointProjectionOnPlane(secondPlane, e2p2).DistanceTo(e2p2));
                    var e1p2OnFirst =
                        DoubleUtilities.IsDoublesEqual(0,
                            ProjectionUtils.PointProjectionOnPlane(firstPlane, e1p2).DistanceTo(e1p2));
                    var e2p2OnFirst =
                        DoubleUtilities.IsDoublesEqual(0,
                            ProjectionUtils.PointProjectionOnPlane(firstPlane, e2p2).DistanceTo(e2p2));

                    // The reference goes into the array and into fars, and fars records the
                    // projected position with solidGUID.
                    if (((!e1pOnLast && !e1pOnFirst) || all) && !usedPoints.Any(x => x.IsAlmostEqualTo(e1p)) && CheckForStairsSituation(isStairs, firstEdge.Evaluate(0), allFaces, face,
                            view.Document, perpendicularDirToDimension, outterT, isFirstFaceInCut, isSecondFace))
                    {
                        referenceArray.Append(firstEdge.GetEndPointReference(0));
                        usedPoints.Add(e1p);
                        fars.Add(new FaceAndReference(firstEdge.GetEndPointReference(0),e1p,solidGUID));
                    }

                    // Start of the last edge; it passes unless its projection is already used or
                    // the stairs check rejects it.
                    if (((!e2pOnLast && !e2pOnFirst) || all) && !usedPoints.Any(x => x.IsAlmostEqualTo(e2p)) && CheckForStairsSituation(isStairs, lastEdge.Evaluate(0),
                            allFaces,
                            face, view.Document,
                            perpendicularDirToDimension, outterT, isFirstFaceInCut, isSecondFace))
                    {
                        referenceArray.Append(lastEdge.GetEndPointReference(0));
                        usedPoints.Add(e2p);
                        fars.Add(new FaceAndReference(lastEdge.GetEndPointReference(0),e2p,solidGUID));
                    }

                    // End of the first edge, deduplicated against everything accepted so far.
                    if (((!e1p2OnLast && !e1p2OnFirst) || all) && !usedPoints.Any(x => x.IsAlmostEqualTo(e1p2)) &&
                        CheckForStairsSituation(isStairs, firstEdge.Evaluate(1), allFaces, face, view.Document,
                            perpendicularDirToDimension, outterT, isFirstFaceInCut, isSecondFace))
                    {
                        referenceArray.Append(firstEdge.GetEndPointReference(1));
                        usedPoints.Add(e1p2);
                        fars.Add(new FaceAndReference(firstEdge.GetEndPointReference(1),e1p2,solidGUID));
                    }

                    // End of the last edge; this is the last candidate of the face.
                    if (((!e2p2OnLast && !e2p2OnFirst) || all) && !usedPoints.Any(x => x.IsAlmostEqualTo(e2p2)) &&
                        CheckForStairsSituation(isStairs, lastEdge.Evaluate(1), allFaces, face, view.Document,
                            perpendicularDirToDimension, outterT, isFirstFaceInCut, isSecondFace))
                    {
                        referenceArray.Append(lastEdge.GetEndPointReference(1));
                        usedPoints.Add(e2p2);
                        fars.Add(new FaceAndReference(lastEdge.GetEndPointReference(1),e2p2,solidGUID));
                    }
                }

                facesInCutUsed++;
                isSecondFace = (facesInCutUsed == 2);
                // isFirstFaceInCut is cleared after the first face whatever the face count.
                isFirstFaceInCut = false;
            }

            // Any exception in the single-face pass is swallowed, and the references from the main
            // loop stay in the array.
            try
            {
                if (allFaces.Count == 1)
                {
                    // Single-face pass: it uses the face's first two edges in list order instead
                    // of the most distant pair. Its references go into the array only, not into
                    // fars, and they skip the stairs check.
                    foreach (Face face in allFaces)
                    {
                        edgeFinder.AllEdges = FaceUtils.GetEdges(face);
                        Edge firstEdge = edgeFinder.AllEdges[0];
                        Edge lastEdge = edgeFinder.AllEdges[1];

                        if ((firstEdge != null) && (lastEdge != null))
                        {
                            XYZ firstEdgeCenter = firstEdge.AsCurve().GetMiddlePointOfCurve();
                            XYZ lastEdgeCenter = lastEdge.AsCurve().GetMiddlePointOfCurve();
                            if (outterT != null)
                            {
                                firstEdgeCenter = outterT.OfPoint(firstEdgeCenter);
                                lastEdgeCenter = outterT.OfPoint(lastEdgeCenter);
                            }

                            // End points come from CurveUtils.GetEndPoint on each edge's curve and
                            // are transformed and projected like the main loop's points. Positions
                            // already used there are therefore not added again.
                            var e1p = ProjectionUtils.GetPointProjected(cutLineSlantwise,
                                outterT.OfPoint(CurveUtils.GetEndPoint(firstEdge.AsCurve(), 0)));
                            var e2p = ProjectionUtils.GetPointProjected(cutLineSlantwise,
                                outterT.OfPoint(CurveUtils.GetEndPoint(lastEdge.AsCurve(), 0)));
                            var e1p2 = ProjectionUtils.GetPointProjected(cutLineSlantwise,
                                outterT.OfPoint(CurveUtils.GetEndPoint(firstEdge.AsCurve(), 1)));
                            var e2p2 = ProjectionUtils.GetPointProjected(cutLineSlantwise,
                                outterT.OfPoint(CurveUtils.GetEndPoint(lastEdge.AsCurve(), 1)));


                            var e1pOnLast =
                                DoubleUtilities.IsDoublesEqual(0,
                                    ProjectionUtils.PointProjectionOnPlane(secondPlane, e1p).DistanceTo(e1p));
                            var e2pOnLast =
                                DoubleUtilities.IsDoublesEqual(0,
                                    ProjectionUtils.PointProjectionOnPlane(secondPlane, e2p).DistanceTo(e2p));
                            var e1pOnFirst =
                                DoubleUtilities.IsDoublesEqual(0,
                                    ProjectionUtils.PointProjectionOnPlane(firstPlane, e1p).DistanceTo(e1p));
                            var e2pOnFirst =
                                DoubleUtilities.IsDoublesEqual(0,
                                    ProjectionUtils.PointProjectionOnPlane(firstPlane, e2p).DistanceTo(e2p));
                            var e1p2OnLast =
                                DoubleUtilities.IsDoublesEqual(0,
                                    ProjectionUtils.PointProjectionOnPlane(secondPlane, e1p2).DistanceTo(e1p2));
                            var e2p2OnLast =
                                DoubleUtilities.IsDoublesEqual(0,
                                    ProjectionUtils.PointProjectionOnPlane(secondPlane, e2p2).DistanceTo(e2p2));
                            var e1p2OnFirst =
                                DoubleUtilities.IsDoublesEqual(0,
                                    ProjectionUtils.PointProjectionOnPlane(firstPlane, e1p2).DistanceTo(e1p2));
                            var e2p2OnFirst =
                                DoubleUtilities.IsDoublesEqual(0,
                                    ProjectionUtils.PointProjectionOnPlane(firstPlane, e2p2).DistanceTo(e2p2));

                            // With all true, only the usedPoints test decides here.
                            if (((!e1pOnLast && !e1pOnFirst) || all) && !usedPoints.Any(x => x.IsAlmostEqualTo(e1p)))
                            {
                                referenceArray.Append(firstEdge.GetEndPointReference(0));
                                usedPoints.Add(e1p);
                            }

                            if (((!e2pOnLast && !e2pOnFirst) || all) && !usedPoints.Any(x => x.IsAlmostEqualTo(e2p)))
                            {
                                referenceArray.Append(lastEdge.GetEndPointReference(0));
                                usedPoints.Add(e2p);
                            }

                            if (((!e1p2OnLast && !e1p2OnFirst) || all) && !usedPoints.Any(x => x.IsAlmostEqualTo(e1p2)))
                            {
                                referenceArray.Append(firstEdge.GetEndPointReference(1));
                                usedPoints.Add(e1p2);
                            }

                            if (((!e2p2OnLast && !e2p2OnFirst) || all) && !usedPoints.Any(x => x.IsAlmostEqualTo(e2p2)))
                            {
                                referenceArray.Append(lastEdge.GetEndPointReference(1));
                                usedPoints.Add(e2p2);
                            }
                        }
                    }
                }
            }
            catch
            {
            }

            // Holds only intermediate references. Outer references are not included, unlike
            // SlantwiseWidth's array.
            return referenceArray;
        }
        
        /// <summary>
        /// Grouped variant that fills only fars; it returns nothing and builds no reference array.
        /// Grouping and extreme selection follow SlantwiseWidthTotal. Because all is true, on-plane
        /// candidates pass the first test.
        /// </summary>
        public static void SlantwiseWidthRATotal(out List<FaceAndReference> fars, ViewSection view, Transform t, Element element,
            Line line, List<Tuple<bool, List<Face>>> allFacesGrouped, XYZ searchDirection, XYZ perpendicularDirToDimension,
            List<FaceAndReference> priority = null, bool isWidth = false, string solidGUID = "")
        {
            // all being true means a boundary candidate normally enters teRefs in the main test.
            // The boundary block then adds it only if an earlier group used the position or the
            // stairs check rejected it.
            bool all = true;
            fars = new List<FaceAndReference>();
            
            Transform outterT = t ?? Transform.Identity;
            List<PlanarFace> planarFaces = FacesUtilities.GetPlanarFacesByDirection(view, element, searchDirection,
                    out var transform, out var _geometryHelper);

            // Built without a face list; AllEdges is set per face.
            EdgeFinder edgeFinder = new EdgeFinder(view, t, true);

            FaceAndReference firstFar = null;
            FaceAndReference lastFar = null;
            // The outer faces are needed only for their planes and projected origins, since no
            // outer reference is emitted.
            if (priority == null)
            {
                firstFar = new FaceAndReference(planarFaces.First(), transform);
                lastFar = new FaceAndReference(planarFaces.Last(), transform);
            }
            else
            {
                firstFar = priority.First();
                lastFar = priority.Last();
            }

            Plane firstPlane = firstFar.GetPlane();
            Plane secondPlane = lastFar.GetPlane();
            // usedPoints spans all groups, so a position taken by an earlier group is refused by
            // the main test of a later one.
            bool isStairs = IsStairs(element);
            List<XYZ> usedPoints = new List<XYZ>();

            var cutLineSlantwise =
                LineUtils.NewLineUnbound(XYZ.Zero, searchDirection);
            
            // Projected outer origins. They mark boundary entries that are skipped when they end
            // up as a group's extreme.
            XYZ firstEdgeProjected =
                ProjectionUtils.GetPointProjected(cutLineSlantwise, firstPlane.Origin);
            XYZ lastEdgeProjected =
                ProjectionUtils.GetPointProjected(cutLineSlantwise, secondPlane.Origin);
            
            foreach (var tuple in allFacesGrouped)
            {
                // Stairs flags reset per group, and a one-face group starts with isFirstFaceInCut
                // false.
                var isFirstFaceInCut = true;
                var isSecondFace = false;
                if (tuple.Item2.Count == 1)
                {
                    isFirstFaceInCut = false;
                }

                var faceIndex = 1;
                // This group's candidates, each a projected position paired with the
                // FaceAndReference built for it.
                List<Tuple<XYZ,FaceAndReference>> teRefs = [];
                foreach (var face in tuple.Item2)
                {
                    edgeFinder.AllEdges = FaceUtils.GetEdges(face);

                    Edge firstEdge = null, lastEdge = null;
                    edgeFinder.GetMostDistantEdges(ref firstEdge, ref lastEdge);

                    // Faces yielding no pair add nothing but still advance the counters.
                    if ((firstEdge != null) && (lastEdge != null))
                    {
                        // Same ordering swap as the other methods.
                        if (VectorUtils.GetVector(firstEdge.Evaluate(0), lastEdge.Evaluate(0))
                                .DotProduct(searchDirection) < 0)
                        {
                            Edge tmp = firstEdge;
                            firstEdge = lastEdge;
                            lastEdge = tmp;
                        }

                        // The four projected candidates, computed exactly as in the
                        // reference-array variant.
                        var e1p = ProjectionUtils.GetPointProjected(cutLineSlantwise, outterT.OfPoint(firstEdge.Evaluate(0)));
                        var e2p = ProjectionUtils.GetPointProjected(cutLineSlantwise, outterT.OfPoint(lastEdge.Evaluate(0)));
                        var e1p2 = ProjectionUtils.GetPointProjected(cutLineSlantwise, outterT.OfPoint(firstEdge.Evaluate(1)));
                        var e2p2 = ProjectionUtils.GetPointProjected(cutLineSlantwise, outterT.OfPoint(lastEdge.Evaluate(1)));


                        var e1pOnLast =
                            DoubleUtilities.IsDoublesEqual(0,
                                ProjectionUtils.PointProjectionOnPlane(secondPlane, e1p).DistanceTo(e1p));
                        var e2pOnLast =
                            DoubleUtilities.IsDoublesEqual(0,
                                ProjectionUtils.PointProjectionOnPlane(secondPlane, e2p).DistanceTo(e2p));
                        var e1pOnFirst =
                            DoubleUtilities.IsDoublesEqual(0,
                                ProjectionUtils.PointProjectionOnPlane(firstPlane, e1p).DistanceTo(e1p));
                        var e2pOnFirst =
                            DoubleUtilities.IsDoublesEqual(0,
                                ProjectionUtils.PointProjectionOnPlane(firstPlane, e2p).DistanceTo(e2p));
                        var e1p2OnLast =
                            DoubleUtilities.IsDoublesEqual(0,
                                ProjectionUtils.PointProjectionOnPlane(secondPlane, e1p2).DistanceTo(e1p2));
                        var e2p2OnLast =
                            DoubleUtilities.IsDoublesEqual(0,
                                ProjectionUtils.PointProjectionOnPlane(secondPlane, e2p2).DistanceTo(e2p2));
                        var e1p2OnFirst =
                            DoubleUtilities.IsDoublesEqual(0,
                                ProjectionUtils.PointProjectionOnPlane(firstPlane, e1p2).DistanceTo(e1p2));
                        var e2p2OnFirst =
                            DoubleUtilities.IsDoublesEqual(0,
                                ProjectionUtils.PointProjectionOnPlane(firstPlane, e2p2).DistanceTo(e2p2));
                            
                        
                        // Same acceptance test as SlantwiseWidthRA, with the stairs ray limited to
                        // this group's faces.
                        if (((!e1pOnLast && !e1pOnFirst) || all)
                            && !usedPoints.Any(x => x.IsAlmostEqualTo(e1p)) 
                            && CheckForStairsSituation(isStairs, firstEdge.Evaluate(0), tuple.Item2, face, view.Document, perpendicularDirToDimension, outterT, isFirstFaceInCut, isSecondFace))
                        {
                            usedPoints.Add(e1p);
                            teRefs.Add(new Tuple<XYZ, FaceAndReference>(e1p,new FaceAndReference(firstEdge.GetEndPointReference(0),e1p,solidGUID)));
                        }

                        // Start of the last edge; it is deduplicated against every group's used
                        // positions.
                        if (((!e2pOnLast && !e2pOnFirst) || all)
                            && !usedPoints.Any(x => x.IsAlmostEqualTo(e2p)) 
                            && CheckForStairsSituation(isStairs, lastEdge.Evaluate(0),tuple.Item2, face, view.Document, perpendicularDirToDimension, outterT, isFirstFaceInCut, isSecondFace))
                        {
                            usedPoints.Add(e2p);
                            teRefs.Add(new Tuple<XYZ, FaceAndReference>(e2p,new FaceAndReference(lastEdge.GetEndPointReference(0),e2p,solidGUID)));
                        }

                        if (((!e1p2OnLast && !e1p2OnFirst) || all)
                            && !usedPoints.Any(x => x.IsAlmostEqualTo(e1p2)) 
                            && CheckForStairsSituation(isStairs, firstEdge.Evaluate(1),tuple.Item2, face, view.Document, perpendicularDirToDimension, outterT, isFirstFaceInCut, isSecondFace))
                        {
                            usedPoints.Add(e1p2);
                            teRefs.Add(new Tuple<XYZ, FaceAndReference>(e1p2,new FaceAndReference(firstEdge.GetEndPointReference(1),e1p2,solidGUID)));
                        }

                        if (((!e2p2OnLast && !e2p2OnFirst) || all)
                            && !usedPoints.Any(x => x.IsAlmostEqualTo(e2p2)) 
                            && CheckForStairsSituation(isStairs, lastEdge.Evaluate(1), tuple.Item2,face, view.Document, perpendicularDirToDimension, outterT, isFirstFaceInCut,isSecondFace))
                        {
                            usedPoints.Add(e2p2);
                            teRefs.Add(new Tuple<XYZ, FaceAndReference>(e2p2,new FaceAndReference(lastEdge.GetEndPointReference(1),e2p2,solidGUID)));
                        }

                        // Special handling for grouped faces: combine within group and pick extremes only
                        if (tuple.Item1)
                        {
                            // Boundary points are added at most once per group
                            if (!teRefs.Any(x => x.Item1.IsAlmostEqualTo(e1p)))
                            {
                                // Boundary candidates re-enter here without the stairs check,
                                // unlike SlantwiseWidthTotal. They are checked only against this
                                // group's list.
                                if (firstEdgeProjected.IsAlmostEqualTo(e1p) || lastEdgeProjected.IsAlmostEqualTo(e1p))
                                {
                                    teRefs.Add(new Tuple<XYZ, FaceAndReference>(e1p,
                                        new FaceAndReference(firstEdge.GetEndPointReference(0), e1p,
                                            solidGUID)));
                                    usedPoints.Add(e1p);
                                }
                            }

                            // Start of the last edge, added if it sits at a projected outer
                            // origin.
                            if (!teRefs.Any(x => x.Item1.IsAlmostEqualTo(e2p)))
                            {
                                if (firstEdgeProjected.IsAlmostEqualTo(e2p) || lastEdgeProjected.IsAlmostEqualTo(e2p))

                                {
                                    teRefs.Add(new Tuple<XYZ, FaceAndReference>(e2p,
                                        new FaceAndReference(lastEdge.GetEndPointReference(0), e2p,
                                            solidGUID)));
                                    usedPoints.Add(e2p);
                                }
                            }

                            // End of the first edge, under the same boundary rule.
                            if (!teRefs.Any(x => x.Item1.IsAlmostEqualTo(e1p2)))
                            {
                                if (firstEdgeProjected.IsAlmostEqualTo(e1p2) || lastEdgeProjected.IsAlmostEqualTo(e1p2))
                                {
                                    teRefs.Add(new Tuple<XYZ, FaceAndReference>(e1p2,
                                        new FaceAndReference(firstEdge.GetEndPointReference(1), e1p2,
                                            solidGUID)));
                                    usedPoints.Add(e1p2);
                                }
                            }

                            // End of the last edge, completing the boundary checks.
                            if (!teRefs.Any(x => x.Item1.IsAlmostEqualTo(e2p2)))
                            {
                                if (firstEdgeProjected.IsAlmostEqualTo(e2p2) || lastEdgeProjected.IsAlmostEqualTo(e2p2))
                                {
                                    teRefs.Add(new Tuple<XYZ, FaceAndReference>(e2p2,new FaceAndReference(lastEdge.GetEndPointReference(1),e2p2,solidGUID)));
                                    usedPoints.Add(e2p2);
                                }
                            }
                        }
                    }

                    faceIndex++;
                    isSecondFace = (faceIndex == 2);
                    isFirstFaceInCut = false;
                }

                // Empty groups contribute nothing.
                if (CollectionUtils.IsNullOrEmptyIList(teRefs)) continue;
                if (!tuple.Item1)
                {
                    // Ungrouped sets pass every candidate through in collection order.
                    foreach (var teRef in teRefs)
                    {
                        fars.Add(teRef.Item2);
                    }
                }
                else
                {
                    // Any exception while sorting or adding is swallowed, and this group then
                    // contributes nothing further.
                    try
                    {
                        // Orders by position along searchDirection and keeps the two ends. An end
                        // lying at a projected outer origin is skipped and leaves that side
                        // without an entry from this group.
                        XYZ_ByDirectionComparer firstSorter = new XYZ_ByDirectionComparer(searchDirection, false);
                        teRefs = teRefs.OrderBy(x => x.Item1, firstSorter).ToList();
                        if (!firstEdgeProjected.IsAlmostEqualTo(teRefs.FirstOrDefault().Item1) &&
                            !lastEdgeProjected.IsAlmostEqualTo(teRefs.FirstOrDefault().Item1))
                        {
                            fars.Add(teRefs.FirstOrDefault().Item2);
                        }

                        if (!firstEdgeProjected.IsAlmostEqualTo(teRefs.LastOrDefault().Item1) &&
                            !lastEdgeProjected.IsAlmostEqualTo(teRefs.LastOrDefault().Item1))
                        {
                            fars.Add(teRefs.LastOrDefault().Item2);
                        }
                    }
                    catch
                    {
                    }
                }
            }
        }
}
