/*
 * Finds the cuts, notches and openings of a Revit framing element and files them into the side
 * lists of an ElementCuts result. Parse gathers the view faces, drops faces by material, records
 * closed inner face loops for three directions, and then CalculateCutsNEW runs GetCuts from the
 * bounding faces of each side with different search planes and stop planes. GetCuts and the
 * recursive ProceedSearchInCut walk from face to joined face until a bounding plane is reached,
 * and each collected set becomes a Cut or StandartCut whose position comes from
 * DetermineCutPosition and whose opening status comes from a depth test. The lists are then
 * de-duplicated and pruned by position flags, and every cut flagged as an opening is moved into
 * OpeningsAndSideHolesFront as a ClosedFaceLoop. Static switches on this class and in
 * GLOBAL_DIMENSION_SETTINGS, plus the static FacesUtilities.DOCUMENT set here, are shared by all
 * instances and change how many joined faces are followed.
 */
using GarveDex.Utilities.EnumUtils;
using Autodesk.Revit.DB;
using GarveDex.Geometry;
using GarveDex.Geometry.DataClasses;
using GarveDex.Utilities;
using GarveDex.WorkshopDrawings;

using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Global.Measure.CutParser.Model;
using Autodesk.Revit.DB.Structure;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using TextNote = GarveDex.WorkshopDrawings.TextNote;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Global.Measure.CutParser.GeometryParsing;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Global.Measure.CutParser.Utils;

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Global.Measure.CutParser
{
    /// <summary>
    /// Inherits AllFaces, Elem, Doc, Transformation, GeometryOptions, Pv, GetViewFaces,
    /// GetBoundingPlanes and SetSettings from ElementBoundingPlanes; this class only adds the
    /// face-walking search and the sorting of its results.
    /// </summary>
    public class ElementCutsParser : ElementBoundingPlanes
    {
        /// <summary>
        /// Process-wide switch read by ProceedSearchInCut. While it is true, its starting value,
        /// every joined face that passes the filters is followed; when set to false, each recursion
        /// step follows only the two joined faces with the largest area. Changing it affects every
        /// parser in the process.
        /// </summary>
        public static bool Dangerous_2017_04_20_Change = true;

        public ElementCutsParser(Element el, View v, GlobalGeometryRule settings, Transform assemblyTransform= null, bool ShowErrorIfNoSolid = false, 
            bool isT4RConfig = false)
            : base(el, v, assemblyTransform, ShowErrorIfNoSolid)
        {
            // Settings are applied here and again in Parse, so one parser can be reused with a
            // different rule.
            SetSettings(settings);
        }

        /// <summary>
        /// Returns an ElementCuts for view v. If any step inside the try throws, the result keeps
        /// whatever lists were already filled, and CalculateDepth and CalculateEdgeJoins still run
        /// on it.
        /// </summary>
        public ElementCuts Parse(View v, GlobalGeometryRule settings)
        {
            SetSettings(settings);

            // Runs before any face list is read below, with the view passed to Parse.
            GetViewFaces(v, false);

            ElementCuts res = new ElementCuts();

            try
            {
                // PlaneUtils.NewPlane takes the normal first and a point second, so this is a
                // plane through the origin whose normal is Pv.Front.
                var testPlane = PlaneUtils.NewPlane(Pv.Front, XYZ.Zero);

                var testPlaneSides = PlaneUtils.NewPlane(Pv.Right, XYZ.Zero);


                // Copies the list so that the material filter works on the copy; AllFaces keeps
                // every face, which the count comparison in CalculateCutsNEW relies on.
                var allFaces = AllFaces.Select(x => x).ToList();

                allFaces = FacesUtilities.FilterOutByMaterial(Elem, allFaces);

                // The closed-loop parser only sees the material-filtered faces and the
                // Transformation as it is at this point, possibly still null.
                var closedLoopParser =
                    new ClosedLoopByEdgesParser(v, Elem, allFaces, Transformation, GeometryOptions, Pv);

                // Three closed-loop searches, one per plane through the origin with normals
                // Pv.Front, Pv.Top and Pv.Left. The front list also receives every opening found
                // later by CalculateCutsNEW.
                res.OpeningsAndSideHolesFront =
                    closedLoopParser.IsFaceInClosedInnerLoop(testPlane);

                res.OpeningsAndSideHolesTop =
                    closedLoopParser.IsFaceInClosedInnerLoop(PlaneUtils.NewPlane(Pv.Top, XYZ.Zero));

                res.OpeningsAndSideHolesLeft =
                    closedLoopParser.IsFaceInClosedInnerLoop(PlaneUtils.NewPlane(Pv.Left, XYZ.Zero));


                // From here on Transformation is never null, which GetCuts and
                // FaceParser.GetCutType receive through CalculateCutsNEW.
                if (Transformation == null)
                {
                    Transformation = Transform.Identity;
                }

                CalculateCutsNEW(ref res, testPlane, testPlaneSides);
            }
            catch
            {
            }


            // Runs after the try whether or not cut parsing succeeded.
            res.CalculateDepth();
            res.CalculateEdgeJoins();

            return res;
        }

        /// <summary>
        /// Fills the side lists of result in a fixed order: main cuts per side, a pass without
        /// material filtering, borrowing of corner cuts, de-duplication and flag pruning,
        /// front/back openings, left/right openings, top/bottom openings, then the move of every
        /// opening cut into OpeningsAndSideHolesFront. Later steps read the flags set by earlier
        /// ones.
        /// </summary>
        List<Cut> CalculateCutsNEW(ref ElementCuts result, Plane testPlane, Plane testPlaneSides)
        {
            // Gives the bounding planes of the element and, through boundingFaces, the faces lying
            // on each of them; the faces are the starting points of every search below.
            var boundingPlanes =
            GetBoundingPlanes(out ElementBoundingFaces boundingFaces);

            // Plane through the origin with normal Pv.Front. GetCuts keeps only joined faces whose
            // normals lie in this plane, that is faces with no Pv.Front component, so the main
            // search follows faces that run through the whole depth of the element.
            var frontPlaneMain = PlaneUtils.NewPlane(Pv.Front, XYZ.Zero);

            result.planes = boundingPlanes;

            // A second material-filtered copy; its count is compared with AllFaces below.
            var allFacesFilteredOut = AllFaces.Select(x => x).ToList();

            allFacesFilteredOut = FacesUtilities.FilterOutByMaterial(Elem, allFacesFilteredOut);

            var cutsToWait = new List<Cut>();


            // Stop planes for the main cuts: a walk ends when it reaches a face on the left,
            // right, top or bottom bounding plane. Front and back are left out so they never stop
            // a main cut.
            var normalPlanesToParseCutsWith = new ElementPlanes(
                boundingPlanes.Left,
                boundingPlanes.Right,
                boundingPlanes.Top,
                boundingPlanes.Bottom,
                front: null,
                back: null);

            // Stop planes used together with boundingPlanes.Left.Plane as the search plane. They
            // serve the front/back hole searches and the top/bottom opening searches, where a walk
            // ends on the top, bottom, front or back plane.
            var frontPlanesToParseFrontOpeningsWith = new ElementPlanes(
                left: null,
                right: null,

                boundingPlanes.Top,
                boundingPlanes.Bottom,
                boundingPlanes.Front,
                boundingPlanes.Back);



            // Stop planes used together with boundingPlanes.Top.Plane as the search plane. They
            // serve the front/back and left/right opening searches, where a walk ends on the left,
            // right, front or back plane.
            var frontPlanesToParseFrontOpeningsWith3 = new ElementPlanes(
                boundingPlanes.Left,
                boundingPlanes.Right,

                top: null,
                bottom: null,

                boundingPlanes.Front,
                boundingPlanes.Back);


            // Static shared state: sets the document FacesUtilities holds before any GetCuts call
            // below. Each main search then starts from one side's bounding faces, uses
            // frontPlaneMain and the four side stop planes, and passes FrontOr3DLA|Back as the
            // position an opening would take.
            FacesUtilities.DOCUMENT = Doc;


            #region MAIN

            // TOP MAIN
            result.CutsTop = GetCuts(frontPlaneMain, normalPlanesToParseCutsWith, boundingFaces.TopFaces, allFacesFilteredOut,
                    TextNote.PositionType.LeftAndTopWorkshopDrawings, TextNote.PositionType.FrontOr3DLA | TextNote.PositionType.Back,
                    TmpSearchDirection: Pv.Top);

            // BOTTOM MAIN
            result.CutsBottom = GetCuts(frontPlaneMain, normalPlanesToParseCutsWith, boundingFaces.BottomFaces, allFacesFilteredOut,
                    TextNote.PositionType.Bottom, TextNote.PositionType.FrontOr3DLA | TextNote.PositionType.Back,
                    TmpSearchDirection: Pv.Bottom);



            // LEFT
            result.CutsLeft = GetCuts(frontPlaneMain, normalPlanesToParseCutsWith, boundingFaces.LeftFaces, allFacesFilteredOut,
                    TextNote.PositionType.Left, TextNote.PositionType.FrontOr3DLA | TextNote.PositionType.Back,
                    TmpSearchDirection: Pv.Left);





            // RIGHT
            result.CutsRight = GetCuts(frontPlaneMain, normalPlanesToParseCutsWith, boundingFaces.RightFaces, allFacesFilteredOut,
                    TextNote.PositionType.Right, TextNote.PositionType.FrontOr3DLA | TextNote.PositionType.Back,
                    TmpSearchDirection: Pv.Right);
            #endregion


            // Runs only when SolidUtilities.IsElementCutted reports a cut and the material filter
            // removed at least one face. It then repeats the four main searches over all faces
            // with a non-zero area and appends the results to the same lists; any duplicates this
            // adds are removed by DistinctCuts below.
            if (SolidUtilities.IsElementCutted(Elem) && ((AllFaces.Count != allFacesFilteredOut.Count)))
            {
                FindMissingCutsWithoutFileteringByMaterial(   result,boundingFaces, frontPlaneMain, normalPlanesToParseCutsWith);
            }



            try
            {
                // Corner cuts can be found only from a side face. For example, a notch at the
                // left-bottom corner found from the left faces with Position Left|Bottom is copied
                // into CutsBottom here when the bottom search found nothing. It is then removed
                // from CutsLeft by the RemoveAll further down.
                if (result.CutsBottom.Count == 0)
                {
                    result.CutsBottom.AddRange(result.CutsLeft.FindAll(x => x.Info.Position.HasFlag(TextNote.PositionType.Bottom)));
                    result.CutsBottom.AddRange(result.CutsRight.FindAll(x => x.Info.Position.HasFlag(TextNote.PositionType.Bottom)));

                }

                // Same borrowing for the top list, using the LeftAndTopWorkshopDrawings flag,
                // which is the flag this code uses for top positions.
                if (result.CutsTop.Count == 0)
                {
                    result.CutsTop.AddRange(result.CutsLeft.FindAll(x => x.Info.Position.HasFlag(TextNote.PositionType.LeftAndTopWorkshopDrawings)));
                    result.CutsTop.AddRange(result.CutsRight.FindAll(x => x.Info.Position.HasFlag(TextNote.PositionType.LeftAndTopWorkshopDrawings)));

                }
            }
            catch { }




            // Each list keeps the first of any cuts that CutComparerEq.IsSame treats as equal, in
            // their original order.
            DistinctCuts(result.CutsTop, Doc);
            DistinctCuts(result.CutsBottom, Doc);
            DistinctCuts(result.CutsLeft, Doc);
            DistinctCuts(result.CutsRight, Doc);



            DistinctCuts(result.CutsTop, Doc);
            DistinctCuts(result.CutsBottom, Doc);
            DistinctCuts(result.CutsLeft, Doc);
            DistinctCuts(result.CutsRight, Doc);




            // Cuts flagged top or bottom leave the side lists. When CutsBottom or CutsTop already
            // held cuts before the borrowing step, such a corner cut survives only if the top or
            // bottom search found it too.
            result.CutsLeft.RemoveAll(x => x.Info.Position.HasFlag(TextNote.PositionType.LeftAndTopWorkshopDrawings) ||
                    x.Info.Position.HasFlag(TextNote.PositionType.Bottom));

            result.CutsRight.RemoveAll(x => x.Info.Position.HasFlag(TextNote.PositionType.LeftAndTopWorkshopDrawings) ||
                    x.Info.Position.HasFlag(TextNote.PositionType.Bottom));



            // Top and bottom lists keep only cuts flagged LeftAndTopWorkshopDrawings or Bottom.
            result.CutsTop.RemoveAll(x => !x.Info.Position.HasFlag(TextNote.PositionType.LeftAndTopWorkshopDrawings) &&
                    !x.Info.Position.HasFlag(TextNote.PositionType.Bottom));

            result.CutsBottom.RemoveAll(x => !x.Info.Position.HasFlag(TextNote.PositionType.LeftAndTopWorkshopDrawings) &&
                    !x.Info.Position.HasFlag(TextNote.PositionType.Bottom));



            // Side lists keep only cuts flagged Left or Right. Together with the step above, each
            // side list ends with cuts flagged Left or Right and flagged neither top nor bottom.
            result.CutsLeft.RemoveAll(x => !x.Info.Position.HasFlag(TextNote.PositionType.Left) &&
                    !x.Info.Position.HasFlag(TextNote.PositionType.Right));

            result.CutsRight.RemoveAll(x => !x.Info.Position.HasFlag(TextNote.PositionType.Left) &&
                    !x.Info.Position.HasFlag(TextNote.PositionType.Right));




            // Becomes true when the hole search from the front faces finds anything; it decides
            // below how top openings are filtered.
            bool parsedElementIsT4Rtype = false;

            // Front and back openings are searched only when at least one of these two sides has
            // bounding faces.
            if (boundingFaces.FrontFaces.Count > 0 || boundingFaces.BackFaces.Count > 0)
            {
                // Searches from the front faces with the top plane as search plane, so it follows
                // faces whose normals have no top component and stops on the left, right, front or
                // back plane.
                result.CutsFrontOpenings = GetCuts(boundingPlanes.Top.Plane, frontPlanesToParseFrontOpeningsWith3, boundingFaces.FrontFaces, allFacesFilteredOut,
                        TextNote.PositionType.FrontOr3DLA,
                        TextNote.PositionType.FrontOr3DLA | TextNote.PositionType.Bottom | TextNote.PositionType.LeftAndTopWorkshopDrawings,
                        TmpSearchDirection: null,
                        useEaCenterRecalculation: false);

                result.CutsBackOpenings = GetCuts(boundingPlanes.Top.Plane, frontPlanesToParseFrontOpeningsWith3, boundingFaces.BackFaces, allFacesFilteredOut,
                        TextNote.PositionType.Back,
                        TextNote.PositionType.Back | TextNote.PositionType.Bottom | TextNote.PositionType.LeftAndTopWorkshopDrawings,
                        TmpSearchDirection: null,
                        useEaCenterRecalculation: false);



                // Openings reaching the top or bottom are dropped here; those are picked up by the
                // top/bottom opening searches.
                result.CutsFrontOpenings.RemoveAll(x => x.Info.Position.HasFlag(TextNote.PositionType.LeftAndTopWorkshopDrawings) ||
                        x.Info.Position.HasFlag(TextNote.PositionType.Bottom));

                result.CutsBackOpenings.RemoveAll(x => x.Info.Position.HasFlag(TextNote.PositionType.LeftAndTopWorkshopDrawings) ||
                        x.Info.Position.HasFlag(TextNote.PositionType.Bottom));



                // Second front pass with the left plane as search plane and the
                // top/bottom/front/back stop planes, which catches holes whose walls face up or
                // down. Its cuts are added to the front openings without the top/bottom pruning
                // above.
                var cutsHole = GetCuts(boundingPlanes.Left.Plane, frontPlanesToParseFrontOpeningsWith, boundingFaces.FrontFaces, allFacesFilteredOut,
                        TextNote.PositionType.FrontOr3DLA,
                        TextNote.PositionType.FrontOr3DLA | TextNote.PositionType.Left | TextNote.PositionType.Right,
                        TmpSearchDirection: null,
                        useEaCenterRecalculation: false);

                result.CutsFrontOpenings.AddRange(cutsHole);

                // Any hit marks the element for the single-flag filtering of top openings further
                // down.
                if (cutsHole.Count > 0)
                {
                    parsedElementIsT4Rtype = true;
                }


                // Same hole pass for the back faces; its result does not affect
                // parsedElementIsT4Rtype.
                cutsHole = GetCuts(boundingPlanes.Left.Plane, frontPlanesToParseFrontOpeningsWith, boundingFaces.BackFaces, allFacesFilteredOut,
                        TextNote.PositionType.Back,
                        TextNote.PositionType.Back | TextNote.PositionType.Left | TextNote.PositionType.Right,
                        TmpSearchDirection: null,
                        useEaCenterRecalculation: false);

                result.CutsBackOpenings.AddRange(cutsHole);




                // Merges the two passes per list, since both passes can produce the same hole.
                DistinctCuts(result.CutsFrontOpenings, Doc);
                DistinctCuts(result.CutsBackOpenings, Doc);



                DistinctCuts(result.CutsFrontOpenings, Doc);
                DistinctCuts(result.CutsBackOpenings, Doc);




                try
                {

                    // A front opening whose Position also carries Back passes through the element.
                    // Its alternative position is switched from front to back; for example,
                    // FrontOr3DLA|Bottom|LeftAndTopWorkshopDrawings becomes
                    // Back|Bottom|LeftAndTopWorkshopDrawings.
                    var cutF = result.CutsFrontOpenings.FindAll(x => x.Info.Position.HasFlag(TextNote.PositionType.Back));

                    if (cutF.Count > 0)
                    {
                        cutF.ForEach(y =>
                        {
                            y.Info.OpeningAlternativePosition &= ~TextNote.PositionType.FrontOr3DLA;
                            y.Info.OpeningAlternativePosition |= TextNote.PositionType.Back;
                        });
                    }
                }
                catch
                {

                }

                try
                {

                    // Mirror case: a back opening that also reaches the front gets FrontOr3DLA
                    // instead of Back in its alternative position.
                    var cutF = result.CutsBackOpenings.FindAll(x => x.Info.Position.HasFlag(TextNote.PositionType.FrontOr3DLA));

                    if (cutF.Count > 0)
                    {
                        cutF.ForEach(y =>
                        {
                            y.Info.OpeningAlternativePosition &= ~TextNote.PositionType.Back;
                            y.Info.OpeningAlternativePosition |= TextNote.PositionType.FrontOr3DLA;
                        });
                    }
                }
                catch
                {

                }
            }



            // Left and right openings use the top plane as search plane and always run, whether or
            // not front or back faces exist.
            result.CutsLeftOpenings = GetCuts(boundingPlanes.Top.Plane, frontPlanesToParseFrontOpeningsWith3, boundingFaces.LeftFaces, allFacesFilteredOut,
                        TextNote.PositionType.Left,
                        TextNote.PositionType.Left | TextNote.PositionType.Bottom | TextNote.PositionType.LeftAndTopWorkshopDrawings,
                        TmpSearchDirection: null,
                        useEaCenterRecalculation: false);

            result.CutsRightOpenings = GetCuts(boundingPlanes.Top.Plane, frontPlanesToParseFrontOpeningsWith3, boundingFaces.RightFaces, allFacesFilteredOut,
                    TextNote.PositionType.Right,
                    TextNote.PositionType.Right | TextNote.PositionType.Bottom | TextNote.PositionType.LeftAndTopWorkshopDrawings,
                    TmpSearchDirection: null,
                        useEaCenterRecalculation: false);




            // Openings that reach the front or back are removed from the side opening lists.
            result.CutsLeftOpenings.RemoveAll(x => x.Info.Position.HasFlag(TextNote.PositionType.FrontOr3DLA) ||
                  x.Info.Position.HasFlag(TextNote.PositionType.Back));


            result.CutsRightOpenings.RemoveAll(x => x.Info.Position.HasFlag(TextNote.PositionType.FrontOr3DLA) ||
                  x.Info.Position.HasFlag(TextNote.PositionType.Back));


            // Top and bottom opening lists start empty each time; they are filled only by the
            // searches below.
            result.CutsTopOpenings = new List<Cut>();

            result.CutsBottomOpenings = new List<Cut>();


            try
            {
                // Bottom holes use the left plane as search plane and recompute the cut centre.
                // Only cuts whose Position is a single flag are kept: a cut with Position Bottom
                // stays, while Bottom|Left is dropped.
                var cutHole = GetCuts(boundingPlanes.Left.Plane, frontPlanesToParseFrontOpeningsWith, boundingFaces.BottomFaces, allFacesFilteredOut,
                    TextNote.PositionType.Bottom,
                    TextNote.PositionType.Bottom | TextNote.PositionType.LeftAndTopWorkshopDrawings,
                    TmpSearchDirection: null,
                    useEaCenterRecalculation: true);

                result.CutsBottomOpenings.AddRange(cutHole.FindAll(x => x.Info.Position.GetIndividualFlags().Count() == 1));



                // Top holes pass Left|Right as the alternative position for any opening they find.
                var cutsHole = GetCuts(boundingPlanes.Left.Plane, frontPlanesToParseFrontOpeningsWith, boundingFaces.TopFaces, allFacesFilteredOut,
                    TextNote.PositionType.LeftAndTopWorkshopDrawings,
                    TextNote.PositionType.Left | TextNote.PositionType.Right,
                    TmpSearchDirection: null,
                    useEaCenterRecalculation: true);


                // When no front hole was found, every top cut is kept and gets FrontOr3DLA or Back
                // added to its alternative position from its Position, with the front test taking
                // precedence. Otherwise only single-flag cuts are kept, as for the bottom.
                if (!parsedElementIsT4Rtype)
                {
                    try
                    {
                        foreach (var c in cutsHole)
                        {
                            if (c.Info.Position.Has(TextNote.PositionType.FrontOr3DLA))
                            {
                                c.Info.OpeningAlternativePosition |= TextNote.PositionType.FrontOr3DLA;
                            }
                            else if (c.Info.Position.Has(TextNote.PositionType.Back))
                            {
                                c.Info.OpeningAlternativePosition |= TextNote.PositionType.Back;
                            }
                        }
                    }
                    catch
                    {

                    }
                    result.CutsTopOpenings.AddRange(cutsHole);
                }
                else
                {
                    result.CutsTopOpenings.AddRange(
                        cutsHole.FindAll(x => x.Info.Position.GetIndividualFlags().Count() == 1));
                }



            }
            catch
            {

            }




            // Opening lists keep only cuts whose SubTypeOfCut includes Opening as a flag.
            result.CutsFrontOpenings.RemoveAll(x => !x.Info.SubTypeOfCut.Has(TypeOfCut.Opening));
            result.CutsBackOpenings.RemoveAll(x => !x.Info.SubTypeOfCut.Has(TypeOfCut.Opening));
            result.CutsLeftOpenings.RemoveAll(x => !x.Info.SubTypeOfCut.Has(TypeOfCut.Opening));
            result.CutsRightOpenings.RemoveAll(x => !x.Info.SubTypeOfCut.Has(TypeOfCut.Opening));
            result.CutsTopOpenings.RemoveAll(x => !x.Info.SubTypeOfCut.Has(TypeOfCut.Opening));
            result.CutsBottomOpenings.RemoveAll(x => !x.Info.SubTypeOfCut.Has(TypeOfCut.Opening));

            // Gathers every cut that passed the depth test in IsCutConsideredAsOpening, from all
            // ten lists, before anything is removed below.
            List<Cut> allOpeningCuts = new List<Cut>();




            allOpeningCuts.AddRange(result.CutsBottom.FindAll(x => x.IsOpening));

            allOpeningCuts.AddRange(result.CutsTop.FindAll(x => x.IsOpening));

            allOpeningCuts.AddRange(result.CutsLeft.FindAll(x => x.IsOpening));

            allOpeningCuts.AddRange(result.CutsRight.FindAll(x => x.IsOpening));

            allOpeningCuts.AddRange(result.CutsBackOpenings.FindAll(x => x.IsOpening));

            allOpeningCuts.AddRange(result.CutsFrontOpenings.FindAll(x => x.IsOpening));

            allOpeningCuts.AddRange(result.CutsBottomOpenings.FindAll(x => x.IsOpening));

            allOpeningCuts.AddRange(result.CutsLeftOpenings.FindAll(x => x.IsOpening));

            allOpeningCuts.AddRange(result.CutsRightOpenings.FindAll(x => x.IsOpening));

            allOpeningCuts.AddRange(result.CutsTopOpenings.FindAll(x => x.IsOpening));




            // Removal comes after gathering. Once it is done, each opening cut appears only in
            // OpeningsAndSideHolesFront and in none of the cut lists.
            result.CutsBackOpenings.RemoveAll(x => x.IsOpening);
            result.CutsFrontOpenings.RemoveAll(x => x.IsOpening);
            result.CutsBottomOpenings.RemoveAll(x => x.IsOpening);
            result.CutsLeftOpenings.RemoveAll(x => x.IsOpening);
            result.CutsRightOpenings.RemoveAll(x => x.IsOpening);
            result.CutsTopOpenings.RemoveAll(x => x.IsOpening);



            result.CutsBottom.RemoveAll(x => x.IsOpening);
            result.CutsTop.RemoveAll(x => x.IsOpening);
            result.CutsLeft.RemoveAll(x => x.IsOpening);
            result.CutsRight.RemoveAll(x => x.IsOpening);



            // FacesInCut[0] is always present, because GetCuts never builds a cut from an empty
            // face set. Each opening is stored with a copy of its faces, the first face's T,
            // TypeOfCut.Opening, its position and info, and an empty face list.
            foreach (var o in allOpeningCuts)
            {
                result.OpeningsAndSideHolesFront.Add(new ClosedFaceLoop(
                    o.FacesInCut.ToList(),
                    false,
                    o.FacesInCut[0].T,
                    TypeOfCut.Opening,
                    o.Info.Position,
                    o.Info,
                    new List<FaceAndReference>()
                       )
                    );

            }

            return cutsToWait;
        }


        /// <summary>
        /// Repeats the four main searches over every face with a non-null Face and non-zero area,
        /// so faces removed by the material filter can still form cuts. Non-empty results are
        /// appended to the matching list, or assigned to it when the list is null.
        /// </summary>
        private void FindMissingCutsWithoutFileteringByMaterial(
            ElementCuts result,

            ElementBoundingFaces boundingFaces,

            Plane frontPlaneMain,
            ElementPlanes frontPlanes)
            {

            // DoubleUtilities.IsDoublesEqual is used with zero so that faces with effectively no
            // area never start or join a walk.
            var allFacesFilteredOut = AllFaces.FindAll(x =>
                        x != null
                        && x.Face != null
                        && !DoubleUtilities.IsDoublesEqual(x.Face.Area, 0));


            // TOP MAIN
            var result2 = GetCuts(frontPlaneMain, frontPlanes,
                boundingFaces.TopFaces, allFacesFilteredOut,
                TextNote.PositionType.LeftAndTopWorkshopDrawings, 
                TextNote.PositionType.FrontOr3DLA | TextNote.PositionType.Back,
                TmpSearchDirection: Pv.Top);

            // Empty or null results leave the existing list untouched.
            if (!CollectionUtils.IsNullOrEmptyIList(result2))
            {
                if (result.CutsTop != null)
                {
                    result.CutsTop.AddRange(result2);
                }
                else
                {
                    result.CutsTop = result2;
                }
            }



            // BOTTOM MAIN
            result2 = GetCuts(frontPlaneMain, frontPlanes,
                boundingFaces.BottomFaces, allFacesFilteredOut,
                TextNote.PositionType.Bottom,
                TextNote.PositionType.FrontOr3DLA | TextNote.PositionType.Back,
                TmpSearchDirection: Pv.Bottom);

            if (!CollectionUtils.IsNullOrEmptyIList(result2))
            {
                if (result.CutsBottom != null)
                {
                    result.CutsBottom.AddRange(result2);
                }
                else
                {
                    result.CutsBottom = result2;
                }
            }




            // LEFT
            result2 = GetCuts(frontPlaneMain, frontPlanes,
                boundingFaces.LeftFaces, allFacesFilteredOut,
                TextNote.PositionType.Left,
                TextNote.PositionType.FrontOr3DLA | TextNote.PositionType.Back,
                TmpSearchDirection: Pv.Left);

            if (!CollectionUtils.IsNullOrEmptyIList(result2))
            {

                if (result.CutsLeft != null)
                {
                    result.CutsLeft.AddRange(result2);
                }
                else
                {
                    result.CutsLeft = result2;
                }
            }




            // RIGHT
            result2 = GetCuts(frontPlaneMain, frontPlanes,
                boundingFaces.RightFaces, allFacesFilteredOut,
                TextNote.PositionType.Right,
                TextNote.PositionType.FrontOr3DLA | TextNote.PositionType.Back,
                TmpSearchDirection: Pv.Right);

            if (!CollectionUtils.IsNullOrEmptyIList(result2))
            {
                if (result.CutsRight != null)
                {
                    result.CutsRight.AddRange(result2);
                }
                else
                {
                    result.CutsRight = result2;
                }
            }
        }

        #region Helper methods

        /// <summary>
        /// Depth-first walk from currentFace over joined faces. The results come back only through
        /// the lists passed in: faces that form the cut go into currentFacesInCut, and faces lying
        /// on a stop plane go into both terminator lists. The return value is false on every path.
        /// </summary>
        private static bool ProceedSearchInCut(List<FaceAndReference> allFaces,
            JoinedFaceInfo currentFace,
            Plane planePerpendicularToFacesToSearchFor, ElementPlanes planes, List<FaceAndReference> currentFacesInCut,
            List<FaceAndReference> facesOnWhichSearchTerminated, Transform t, Document doc,
            List<JoinedFaceInfo> facesOnWhichSearchTerminatedJ)
        {
            try
            {
                // Candidates are narrowed in order: present in allFaces, normal lying in the
                // search plane, and not already collected. They are then sorted by area with the
                // largest first.
                var jf = FacesUtilities.GetAllJoinedFaces(currentFace, doc);



                // Drops joined faces outside allFaces, which may be the material-filtered set or
                // the list GetCuts has already shrunk.
                jf = jf.FindAll(x => allFaces.Any(y => y.IsEqualTo(x.JoinedFace, doc)));


                // A normal equals its own projection on the plane only when it has no component
                // along the plane's normal, so faces facing out of the search plane are left out.
                jf = jf.FindAll(x => VectorUtils.GetVectorOnPlane(
                             x.JoinedFace.GetNormal(), planePerpendicularToFacesToSearchFor).IsAlmostEqualTo(
                                              x.JoinedFace.GetNormal()));

                // A face already in the cut is left out only if
                // FacesAreEqualIsTheirJoiningEdgesOnSameLoop confirms the same joining loop. A
                // face reached through an edge on a different loop can be visited again.
                jf =
                    jf.FindAll(x => !currentFacesInCut.Any(y => y.Face == x.JoinedFace.Face
                     && FacesAreEqualIsTheirJoiningEdgesOnSameLoop(y, x, doc)));

                jf = (from x in jf orderby x.JoinedFace.Face.Area descending select x).ToList();




                // Only when the class switch is false is the walk limited to the two largest
                // candidates at each step.
                if (jf.Count > 2 && !Dangerous_2017_04_20_Change)
                {
                    jf.RemoveRange(2, (jf.Count - 2));
                }


                foreach (var innerJoinedFace in jf)
                {


                    {
                        // A candidate on any stop plane ends this branch. It is recorded once, by
                        // IsEqualTo, in both terminator lists and is not walked into.
                        if (planes.IsFaceOnAnyPlane(innerJoinedFace, TextNote.PositionType.Undefined))
                        {
                            if (!facesOnWhichSearchTerminated.Any(x => x.IsEqualTo(innerJoinedFace.JoinedFace, doc)))
                            {
                                facesOnWhichSearchTerminated.Add(innerJoinedFace.JoinedFace);

                                facesOnWhichSearchTerminatedJ.Add(innerJoinedFace);
                            }
                        }
                        else
                        {
                            // A face rejected by IsFaceValidForInclude is not collected, but the
                            // walk still continues through it.
                            if (IsFaceValidForInclude(innerJoinedFace.JoinedFace.Face))
                            {
                                currentFacesInCut.Add(innerJoinedFace.JoinedFace);
                            }

                            ProceedSearchInCut(allFaces,
                                innerJoinedFace, planePerpendicularToFacesToSearchFor, planes, currentFacesInCut,
                                facesOnWhichSearchTerminated, t, doc, facesOnWhichSearchTerminatedJ);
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
        /// Returns false only when both faces carry non-blank edge representations that differ, the
        /// needed loop of otherFace is found, and none of that loop's edges has a stable
        /// representation equal to face's. Blank representations, an unfound loop or an exception
        /// all give true.
        /// </summary>
        public static bool FacesAreEqualIsTheirJoiningEdgesOnSameLoop(FaceAndReference face, JoinedFaceInfo otherFace, Document doc)
        {
            try
            {
                if (!string.IsNullOrWhiteSpace(face.EdgeJoinStableRepresentation) &&
                  !string.IsNullOrWhiteSpace(otherFace.JoinedFace.EdgeJoinStableRepresentation))
                {
                    // Equal representations mean the same joining edge, so the faces count as
                    // equal without looking at the loop.
                    if (face.EdgeJoinStableRepresentation == otherFace.JoinedFace.EdgeJoinStableRepresentation)
                        return true;



                    bool isLoopFound;
                    var loop = FacesUtilities.GetNeededLoop(otherFace, out isLoopFound);
                    if (loop != null && isLoopFound)
                    {
                        foreach (Edge e in loop)
                        {
                            // Compares each loop edge's stable representation, in this document,
                            // with the edge stored on face. One match is enough.
                            if (e.Reference.ConvertToStableRepresentation(doc)
                                == face.EdgeJoinStableRepresentation)
                            {
                                return true;
                            }
                        }


                        return false;
                    }
                }
            }
            catch
            {
            }

            return true;
        }

        /// <summary>
        /// For each starting face, builds cuts from its joined faces. Candidates must have normals
        /// lying in the search plane and must not be starting faces themselves; each candidate that
        /// does not lie on a stop plane is walked with ProceedSearchInCut. A cut is built from two
        /// or more collected faces, or from a single slanted face. Its type, centre, position and
        /// opening status are then worked out.
        /// </summary>
        private List<Cut> GetCuts(Plane planePerpendicularToFacesToSearchFor, ElementPlanes planes, List<FaceAndReference> searchBeginFromFaces, List<FaceAndReference> allPlanarFacess, TextNote.PositionType searchPositionType,
            TextNote.PositionType OpeningAlternativePosition, XYZ TmpSearchDirection = null, bool useEaCenterRecalculation = true)
        {
            List<Cut> ret = new List<Cut>();



            // Local copy of the face list. Cuts with three or more faces remove their faces from
            // it, so later starting faces cannot rebuild the same cut, while the caller's list
            // stays unchanged.
            List<FaceAndReference> planarFacesLocal = new List<FaceAndReference>(allPlanarFacess);

            // Passed by reference to every GetEdgeArrayCenter call in this invocation, so its
            // state carries over from one starting face to the next.
            bool edgeArrayCenterFlag = false;

            try
            {
                var t = Transformation;



                foreach (var tf in searchBeginFromFaces)
                {
                    try
                    {
                    var allJoinedFaces = FacesUtilities.GetAllJoinedFaces(tf, Doc)
                        ;

                    // A starting face with no joined faces cannot begin a cut.
                    if (allJoinedFaces.Count <= 0) continue;

                    var jfPossibleJoins = new List<JoinedFaceInfo>();

                    allJoinedFaces.ForEach(x => jfPossibleJoins.Add(x));






                    // Same in-plane normal test as in ProceedSearchInCut.
                    jfPossibleJoins.RemoveAll(x => !VectorUtils.GetVectorOnPlane(
                        x.JoinedFace.GetNormal(), planePerpendicularToFacesToSearchFor).IsAlmostEqualTo(
                            x.JoinedFace.GetNormal()));


                    // Faces of the same side are compared by Face reference and removed, so a walk
                    // never starts on another face of the starting side.
                    jfPossibleJoins.RemoveAll(x => searchBeginFromFaces.Any(y => y.Face == x.JoinedFace.Face));



                    // When there are more than two candidates, the setting is off and the starting
                    // face has an Edge, only the two largest candidates by area are kept.
                    if (jfPossibleJoins.Count > 2)
                    {

                        if (!GLOBAL_DIMENSION_SETTINGS.CUT_CHANGES_02_26)
                        {
                            if (tf.Edge != null)
                            {
                                jfPossibleJoins = (from x in jfPossibleJoins orderby x.JoinedFace.Face.Area descending select x).ToList();

                                jfPossibleJoins.RemoveRange(2, (jfPossibleJoins.Count - 2));
                            }
                        }
                    }

                    if (jfPossibleJoins.Count <= 0) continue;

                    foreach (var jf in jfPossibleJoins)
                    {
                        // Stores the joining edge of the first remaining candidate on the starting
                        // face; the value is the same on every pass of this loop.
                        tf.Edge0 = jfPossibleJoins[0].EdgeJoin.Edge;

                        var facesInCut = new List<FaceAndReference>();

                        // With the setting off, the starting face itself becomes part of the cut
                        // when its edge, projected onto the search plane, runs along neither the
                        // plane's XVec nor its YVec, which means a slanted edge.
                        if (tf.Edge != null)
                        {
                            if (!GLOBAL_DIMENSION_SETTINGS.CUT_CHANGES_02_26)
                            {
                                var push = VectorUtils.GetVectorOnPlane(
                                tf.Edge.GetVector(tf.T),
                                planePerpendicularToFacesToSearchFor);

                                if (
                                    !VectorUtils.IsVectorsEqualAnySide(push, planePerpendicularToFacesToSearchFor.XVec)
                                    &&
                                    !VectorUtils.IsVectorsEqualAnySide(push, planePerpendicularToFacesToSearchFor.YVec))
                                {
                                    facesInCut.Add(tf);
                                }
                            }
                        }


                        // Fresh terminator lists for each candidate, so the depth test only sees
                        // the faces that ended this walk.
                        var facesOnWhichSearchTerminated = new List<FaceAndReference>();
                        var facesOnWhichSearchTerminatedJ = new List<JoinedFaceInfo>();
                        // A candidate on a stop plane gives no walk; the cut can then only hold
                        // the starting face added above.
                        if (!planes.IsFaceOnAnyPlane(jf, searchPositionType))
                        {
                            if (IsFaceValidForInclude(jf.JoinedFace.Face)
                                && planarFacesLocal.Any(x => x.IsEqualTo(jf.JoinedFace, Doc)))
                            {
                                facesInCut.Add(jf.JoinedFace);
                            }
                            // The starting face is recorded as the first terminator.
                            // IsCutConsideredAsOpening reads index 1 as the other end of the walk.
                            facesOnWhichSearchTerminated.Add(tf);
                            facesOnWhichSearchTerminatedJ.Add(jf);

                            ProceedSearchInCut(planarFacesLocal, jf, planePerpendicularToFacesToSearchFor, planes, facesInCut, facesOnWhichSearchTerminated, t, Doc,
                                facesOnWhichSearchTerminatedJ);
                        }



                        // Nothing was collected for this candidate, so no cut is built from it.
                        if (facesInCut.Count <= 0) continue;


                        // Only the slant flag is needed here; the subtype is recomputed at 811 and
                        // overwrites this flag.
                        var isSlantwise = IsCutSlantwise(facesInCut);

                        // A single collected face still makes a cut when its normal matches none
                        // of the six directions tested in GetCutSubType.
                        var standardCutData = facesInCut.Count == 1 && isSlantwise;

                        if (facesInCut.Count >= 2 || standardCutData)
                        {
                            CutSubType subType = GetCutSubType(Pv, facesInCut, Transformation, out isSlantwise);

                            // The centre starts at the centre of jf's first needed loop. A
                            // one-face cut whose candidate lies on a stop plane uses the loop of
                            // jf's main face instead, because the candidate itself was never
                            // collected.
                            var eaCenter = EdgeUtils.GetEdgeArrayCenter(FacesUtilities.GetNeededLoops(jf)[0], jf.JoinedFace.Face, ref edgeArrayCenterFlag);

                            if (planes.IsFaceOnAnyPlane(jf, searchPositionType) && facesInCut.Count == 1)
                            {

                                eaCenter = EdgeUtils.GetEdgeArrayCenter(FacesUtilities.GetNeededLoopsMainFace(jf)[0], jf.MainFace.Face, ref edgeArrayCenterFlag);

                            }


                            // this is for opening detection.
                            var planeCrossingCutFacesInCenter = GetCenterPlaneOfFaces(facesInCut, planePerpendicularToFacesToSearchFor.Normal);


                            // Holds just the first collected face. The centre recalculation and
                            // every FaceParser.GetCutType call use only this face.
                            var tmpFacesInCutForMidlePointCalculation =
                                new List<FaceAndReference>() { facesInCut.First() };


                            TextNote.PositionType cutPosition = TextNote.PositionType.Undefined;
                            var cutVectors = new List<FaceAndReference>();


                            if (1 == 1)
                            {
                                try
                                {
                                    var isOnBottomFacePos = false;


                                    try
                                    {
                                        // True when any face that ended the walk lies on the
                                        // bottom bounding plane.
                                        isOnBottomFacePos =
                                        facesOnWhichSearchTerminatedJ.Any(x => ElementPlanes.IsFaceOnPlane(x, planes.Bottom));
                                    }
                                    catch
                                    { }


                                    // The centre is recomputed only for multi-face cuts with the
                                    // recalculation flag on, and either the walk did not end on
                                    // the bottom or the cut has more than four faces. For example,
                                    // three faces ending on the bottom keep the loop centre, while
                                    // five faces ending on the bottom are recomputed.
                                    if (facesInCut.Count > 1 &&
                                          (
                                          !isOnBottomFacePos
                                  || facesInCut.Count > 4) && useEaCenterRecalculation)
                                    {

                                        // Takes the first face's bounding extremes and projects
                                        // them onto a plane through the current centre that shares
                                        // the search plane's normal.
                                        FacesUtilities.GetFaceMinMax(tmpFacesInCutForMidlePointCalculation.Last(), out XYZ min, out XYZ max);


                                        var normal = tmpFacesInCutForMidlePointCalculation.Last().GetNormalNotTransformed();


                                        // A bounded line starting at the centre and running 100
                                        // units along the first face's untransformed normal; the
                                        // new centre must lie on it.
                                        var tmpLine = LineUtils.NewLineBound(eaCenter, eaCenter + (normal * 100));

                                        var tmpPlane = PlaneUtils.NewPlane(planePerpendicularToFacesToSearchFor.Normal, eaCenter);

                                        min = ProjectionUtils.PointProjectionOnPlane(tmpPlane, min);
                                        max = ProjectionUtils.PointProjectionOnPlane(tmpPlane, max);

                                        // Lines through the projected min and max points, along
                                        // the search plane's XVec and YVec, give up to four
                                        // crossings with that normal line.
                                        var lineMin1 = LineUtils.NewLineUnbound(min,
                                            planePerpendicularToFacesToSearchFor.XVec);

                                        var lineMin2 = LineUtils.NewLineUnbound(min,
                                           planePerpendicularToFacesToSearchFor.YVec);


                                        var lineMax1 = LineUtils.NewLineUnbound(max,
                                          planePerpendicularToFacesToSearchFor.XVec);

                                        var lineMax2 = LineUtils.NewLineUnbound(max,
                                         planePerpendicularToFacesToSearchFor.YVec);




                                        var candidates = new List<XYZ>();

                                        candidates.Add(IntersectionUtils.GetCurvesIntersectionPoint(tmpLine, lineMin1, null));

                                        candidates.Add(IntersectionUtils.GetCurvesIntersectionPoint(tmpLine, lineMin2, null));

                                        candidates.Add(IntersectionUtils.GetCurvesIntersectionPoint(tmpLine, lineMax1, null));

                                        candidates.Add(IntersectionUtils.GetCurvesIntersectionPoint(tmpLine, lineMax2, null));


                                        // Crossings that do not exist come back as null and are
                                        // dropped before sorting.
                                        candidates.RemoveAll(x => x == null);




                                        // Sorts the crossings with XYZ_ByDirectionComparer along
                                        // the face normal and takes the first one. If there is no
                                        // crossing, the loop centre stays.
                                        var comaprer = new GarveDex.Geometry.Comparers.XYZ_ByDirectionComparer(normal, false);

                                        candidates.Sort(comaprer);

                                        if (candidates.Count > 0)
                                        {
                                            eaCenter = candidates.First();
                                        }
                                    }


                                }
                                catch
                                {

                                }
                            }


                            // This call supplies the cut type. Its position output is not kept,
                            // because DetermineCutPosition below resets and rebuilds the position.
                            var subTypeOfCutForInfo = FaceParser.GetCutType(Elem, tmpFacesInCutForMidlePointCalculation, planePerpendicularToFacesToSearchFor,
                                Transformation, GeometryOptions, out cutPosition, out cutVectors,
                                planeCrossingCutFacesInCenter, null, true, eaCenter: eaCenter, useplane: false);

                            // A cut that is geometrically standard keeps Standart only when the
                            // face parser classifies it as an Opening; otherwise it is demoted to
                            // NonStantart.
                            if (subType == CutSubType.Standart && subTypeOfCutForInfo != TypeOfCut.Opening)
                            {
                                subType = CutSubType.NonStantart;
                            }



                            // Every cut built here has TypeOfCut.Cut as its main type; the opening
                            // classification is kept in SubTypeOfCut.
                            var cutInfo = new CutInfo(TypeOfCut.Cut, cutPosition, subType, subTypeOfCutForInfo,
                                positionIfOpening: TextNote.PositionType.Undefined);

                            DetermineCutPosition(planePerpendicularToFacesToSearchFor, eaCenter,
                                planeCrossingCutFacesInCenter,
                                tmpFacesInCutForMidlePointCalculation, cutInfo);


                            // Faces of a cut with three or more faces leave the local list. Later
                            // starting faces in this call then neither collect them nor accept
                            // them as first candidates.
                            if (facesInCut.Count >= 3)
                            {
                                planarFacesLocal.RemoveAll(x => facesInCut.Any(y => y.IsEqualTo(x, Doc)));

                            }

                            var isOpening = IsCutConsideredAsOpening(tf, facesInCut, facesOnWhichSearchTerminated, isSlantwise, subType, cutInfo);

                            // The alternative position passed by the caller is stored only for
                            // cuts classified as openings.
                            if (cutInfo.SubTypeOfCut == TypeOfCut.Opening)
                            {
                                cutInfo.OpeningAlternativePosition = OpeningAlternativePosition;
                            }

                            // Standart is only reached with two or three faces (see
                            // GetCutSubType), so facesInCut[1] exists. The standard cut is
                            // measured from the starting face and the second collected face.
                            if (subType == CutSubType.Standart)
                            {
                                var cut = new StandartCut(cutInfo, facesInCut, tf, facesInCut[1], isSlantwise);

                                cut.CalculateDepth();
                                cut.IsOpening = isOpening;

                                ret.Add(cut);
                            }
                            else
                            {
                                var cut = new Cut(cutInfo, facesInCut, isSlantwise, false);

                                cut.IsOpening = isOpening;

                                ret.Add(cut);
                            }
                        }
                    }
                    }
                    catch
                    {
                    }
                }
            }
            catch
            {
            }



            return ret;
        }

        /// <summary>
        /// Calls GetCutSubType only for its slant output.
        /// </summary>
        private bool IsCutSlantwise(List<FaceAndReference> facesInCut)
        {
            var subType = CutSubType.Undefined;

            var ret = false;

            subType = GetCutSubType(Pv, facesInCut, Transformation, out ret);

            return ret;
        }

        /// <summary>
        /// Only a non-slanted Standart cut with three faces, or two faces when the setting allows
        /// it, can be an opening. It is one when its depth is at least IsOpeningifBiggerThan.
        /// </summary>
        private bool IsCutConsideredAsOpening(FaceAndReference tf, List<FaceAndReference> facesInCut, List<FaceAndReference> facesOnWhichSearchTerminated
            , bool isSlatwise, CutSubType subType, CutInfo ci)
        {
            bool isOpening = false;

            if (!isSlatwise && subType == CutSubType.Standart)
            {
                if (facesInCut.Count == 3 || (facesInCut.Count == 2 &&
                                                                 GLOBAL_DIMENSION_SETTINGS.STANDART_CUT_AND_FROM_TWO_FACES))
                {
                    // Depth is measured between the starting face and the second collected face.
                    var standCutTmp = new StandartCut(ci, facesInCut, tf, facesInCut[1], isSlatwise);
                    standCutTmp.CalculateDepth();

                    if (facesInCut.Count == 2 && GLOBAL_DIMENSION_SETTINGS.STANDART_CUT_AND_FROM_TWO_FACES)
                    {

                        try
                        {
                            // With two faces, a second depth is measured from the other terminator
                            // to the first face and the smaller one is kept. For example, depths
                            // of 0.5 and 0.3 against a limit of 0.4 give 0.3, which is not an
                            // opening. When there is no second terminator, the first depth stands.
                            var sc2 = new StandartCut(ci, facesInCut, facesOnWhichSearchTerminated[1], facesInCut[0], isSlatwise);

                            sc2.CalculateDepth();

                            standCutTmp.Depth = Math.Min(standCutTmp.Depth, sc2.Depth);
                        }
                        catch { }
                    }

                    if (standCutTmp.Depth >= IsOpeningifBiggerThan)
                    {
                        isOpening = true;
                    }
                }
            }

            return isOpening;
        }

        /// <summary>
        /// Rebuilds ci.Position by probing three directions in turn: Pv.Left, Pv.Top and Pv.Front.
        /// Each probe tries without the plane first and retries with the plane only if the answer
        /// is Undefined. Each defined answer is passed through CutInfo.FixPositionType with that
        /// direction's flag and OR'ed in, so a corner cut can end up as Left|Bottom.
        /// </summary>
        private void DetermineCutPosition(Plane planePerpendicularToFacesToSearchFor, XYZ eaCenter,
            Plane planeCrossingCutFacesInCenter, List<FaceAndReference> tmpFacesInCutForMidlePointCalculation, CutInfo ci)
        {
            // Starting from Undefined means the position read from the GetCutType call in GetCuts
            // has no effect on the result.
            ci.Position = TextNote.PositionType.Undefined;


            TextNote.PositionType tmpCutPosition = TextNote.PositionType.Undefined;

            var tmpCutVectors = new List<FaceAndReference>();

            FaceParser.GetCutType(Elem, tmpFacesInCutForMidlePointCalculation, planePerpendicularToFacesToSearchFor,
                Transformation, GeometryOptions, out tmpCutPosition, out tmpCutVectors,
                planeCrossingCutFacesInCenter, Pv.Left, true, eaCenter: eaCenter, useplane: false);



            if (tmpCutPosition == TextNote.PositionType.Undefined)
            {
                FaceParser.GetCutType(Elem, tmpFacesInCutForMidlePointCalculation, planePerpendicularToFacesToSearchFor,
                    Transformation, GeometryOptions, out tmpCutPosition, out tmpCutVectors,
                    planeCrossingCutFacesInCenter, Pv.Left, true, eaCenter: eaCenter,
                    useplane: true);
            }

            if (tmpCutPosition != TextNote.PositionType.Undefined)
            {
                CutInfo.FixPositionType(ref tmpCutPosition, TextNote.PositionType.Left);

                ci.Position |= tmpCutPosition;
            }




            FaceParser.GetCutType(Elem, tmpFacesInCutForMidlePointCalculation, planePerpendicularToFacesToSearchFor,
                Transformation, GeometryOptions, out tmpCutPosition, out tmpCutVectors,
                planeCrossingCutFacesInCenter, Pv.Top, true, eaCenter: eaCenter, useplane: false);



            if (tmpCutPosition == TextNote.PositionType.Undefined)
            {
                FaceParser.GetCutType(Elem, tmpFacesInCutForMidlePointCalculation, planePerpendicularToFacesToSearchFor,
                    Transformation, GeometryOptions, out tmpCutPosition, out tmpCutVectors,
                    planeCrossingCutFacesInCenter, Pv.Top, true, eaCenter: eaCenter,
                    useplane: true);
            }

            if (tmpCutPosition != TextNote.PositionType.Undefined)
            {
                CutInfo.FixPositionType(ref tmpCutPosition, TextNote.PositionType.LeftAndTopWorkshopDrawings);

                ci.Position |= tmpCutPosition;
            }




            FaceParser.GetCutType(Elem, tmpFacesInCutForMidlePointCalculation, planePerpendicularToFacesToSearchFor,
                Transformation, GeometryOptions, out tmpCutPosition, out tmpCutVectors,
                planeCrossingCutFacesInCenter, Pv.Front, true, eaCenter: eaCenter, useplane: false);



            if (tmpCutPosition == TextNote.PositionType.Undefined)
            {
                FaceParser.GetCutType(Elem, tmpFacesInCutForMidlePointCalculation, planePerpendicularToFacesToSearchFor,
                    Transformation, GeometryOptions, out tmpCutPosition, out tmpCutVectors,
                    planeCrossingCutFacesInCenter, Pv.Front, true, eaCenter: eaCenter,
                    useplane: true);
            }

            if (tmpCutPosition != TextNote.PositionType.Undefined)
            {
                CutInfo.FixPositionType(ref tmpCutPosition, TextNote.PositionType.FrontOr3DLA);

                ci.Position |= tmpCutPosition;
            }
        }

        /// <summary>
        /// With three faces, or two when the setting allows it, returns Standart only if every face
        /// normal matches one of Pv's six directions; the first mismatch sets the slant flag and
        /// returns NonStantart. Any other face count always gives NonStantart, but the slant flag
        /// is still set if some face is off-axis. For example, normals Top, Left and Right give
        /// Standart.
        /// </summary>
        public static CutSubType GetCutSubType(PositionVectors pv, List<FaceAndReference> faces, Transform t, out bool isSlatwise)
        {
            isSlatwise = false;

            // Also returned when an exception occurs; the slant flag then keeps whatever value was
            // set before the failure.
            CutSubType subType = CutSubType.NonStantart;

            try
            {

                if (faces.Count == 3 || (faces.Count == 2 &&
                                                                 GLOBAL_DIMENSION_SETTINGS.STANDART_CUT_AND_FROM_TWO_FACES))
                {
                    foreach (var f in faces)
                    {
                        var normal = f.GetNormal();


                        if (!normal.IsAlmostEqualTo(pv.Top) &&
                            !normal.IsAlmostEqualTo(pv.Bottom) &&

                            !normal.IsAlmostEqualTo(pv.Left) &&
                            !normal.IsAlmostEqualTo(pv.Right) &&

                            !normal.IsAlmostEqualTo(pv.Front) &&
                            !normal.IsAlmostEqualTo(pv.Back))
                        {
                            isSlatwise = true;

                            return CutSubType.NonStantart;
                        }
                    }

                    return CutSubType.Standart;
                }
                else
                {

                    foreach (var f in faces)
                    {
                        var normal = f.GetNormal();


                        if (!normal.IsAlmostEqualTo(pv.Top) &&
                            !normal.IsAlmostEqualTo(pv.Bottom) &&

                            !normal.IsAlmostEqualTo(pv.Left) &&
                            !normal.IsAlmostEqualTo(pv.Right) &&

                            !normal.IsAlmostEqualTo(pv.Front) &&
                            !normal.IsAlmostEqualTo(pv.Back))
                        {
                            isSlatwise = true;
                        }
                    }
                }
            }
            catch
            {
            }



            return subType;
        }

        /// <summary>
        /// With INCLUDE_ONLY_PLANARFACES_IN_CUTS set, only PlanarFace instances may join a cut, and
        /// a null face is rejected. Otherwise every face is accepted.
        /// </summary>
        private static bool IsFaceValidForInclude(Autodesk.Revit.DB.Face f)
        {
            try
            {
                if (GLOBAL_DIMENSION_SETTINGS.INCLUDE_ONLY_PLANARFACES_IN_CUTS)
                {
                    return f is PlanarFace;
                }
                else
                {
                    return true;
                }
            }
            catch
            {

            }

            return true;
        }
        #endregion

        #region Helper methods

        /// <summary>
        /// Walks from the end and removes element i as soon as an earlier element counts as the
        /// same according to CutComparerEq.IsSame. The first of each group of equal cuts is kept
        /// and order is preserved; for example, [A, B, A'] with A' equal to A becomes [A, B]. A
        /// null list or document leaves the list unchanged.
        /// </summary>
        public static void DistinctCuts(List<Cut> cutsLeftOpenings, Document doc)
        {
            try
            {
                if (cutsLeftOpenings != null && doc != null)
                {
                    // Removing only index i while counting down keeps the indices of earlier
                    // elements valid.
                    for (int i = cutsLeftOpenings.Count - 1; i >= 1; i--)
                    {
                        for (int j = i - 1; j >= 0; j--)
                        {
                            if (CutComparerEq.IsSame(cutsLeftOpenings[i], cutsLeftOpenings[j], doc))
                            {
                                cutsLeftOpenings.RemoveAt(i);
                                break;
                            }
                        }
                    }
                }

            }
            catch
            {

            }
        }

        /// <summary>
        /// Returns a plane with the given normal through the middle of the box spanned by the
        /// faces' centres. For example, centres (0,0,0), (2,0,0) and (2,4,0) give a box from
        /// (0,0,0) to (2,4,0) and the point (1,2,0). An empty list fails at points[0] and yields
        /// null.
        /// </summary>
        public static Plane GetCenterPlaneOfFaces(List<FaceAndReference> facesInCut, XYZ normal)
        {
            try
            {
                var points = new List<XYZ>();

                foreach (var ff in facesInCut)
                {
                    points.Add(FaceUtils.GetFaceCenter(ff.Face, null));
                }

                // With a single centre there is no box to span, so the plane passes through that
                // centre.
                if (points.Count == 1)
                {
                    return PlaneUtils.NewPlane(normal, points[0]);
                }

                // The Outline starts from the first two centres and grows with each further
                // centre, so its minimum and maximum cover all of them.
                var outline = new Outline(points[0], points[1]);


                for (int i = 2; i < points.Count; i++)
                {
                    outline.AddPoint(points[i]);
                }


                XYZ midlePt = PointUtils.GetMiddlePoint(outline.MinimumPoint, outline.MaximumPoint);

                return PlaneUtils.NewPlane(normal, midlePt);
            }
            catch
            {

            }

            return null;
        }

        #endregion
    }
}
