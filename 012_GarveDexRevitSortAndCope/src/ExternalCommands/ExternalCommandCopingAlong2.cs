/*
 * Copes or cuts structural framing beams against the framing members that meet them. CopingAlong2
 * is the command entry point. It requires exactly one selected structural framing instance, starts
 * a transaction and asks for a coping distance in a dialog pre-filled from the registry. It then
 * saves the distance and calls MakeCoping2, which finds neighbouring beams by a bounding-box query
 * and an edge intersection test, then applies copes or solid cuts in the direction chosen by
 * copeMain. The other MakeCoping variants apply the same approach to caller-supplied beam lists or
 * an explicit Document, and open no transaction, so callers must already hold one as Revit
 * requires for model changes. The static _uiApp links the entry point to the overloads that read
 * it, so it must be set before those run.
 */
using Ac.Mui;

using GarveDex.Revit.Extentions.Utilities;
using GarveDex.Revit.SortAndCope.Utilities;
using GarveDex.Revit.UnitUtilities;
using GarveDex.Utilities;
using GarveDex.Utilities.Extensions;

using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

using System;
using System.Collections.Generic;
using System.Windows.Forms;

using GarveDex.Revit.SortAndCope.Core;
using GarveDex.Revit.SortAndCope.Forms;
using GarveDex.Revit.SortAndCope.Properties;
using GarveDex.ElementUtils;
using GarveDex.ElementUtils.CutUtils;
using GarveDex.Geometry;

namespace GarveDex.Revit.SortAndCope.ExternalCommands
{
    /// <summary>
    /// Holds only static members; the one piece of shared state is _uiApp, which the entry point
    /// and several coping helpers read instead of taking a document parameter.
    /// </summary>
    public class ExternalCommandCopingAlong2
    {
        /// <summary>
        /// Set unconditionally by CopingAlong2, and by the list-based MakeCoping2 and MakeCoping3
        /// only while still null. The first MakeCoping2 overload reads it without a check, so
        /// CopingAlong2 or one of those overloads must run first. Once set, later calls keep the
        /// first application for edge and intersection geometry even when they pass a different
        /// uiApp.
        /// </summary>
        public static UIApplication _uiApp;
        /// <summary>
        /// Returns Succeeded when uiApp is null, when the selection is rejected and when the dialog
        /// is cancelled. It returns Failed only when an exception is caught. copeMain picks which
        /// side gets coped: true copes the selected beam against its neighbours, false copes each
        /// neighbour against it.
        /// </summary>
        public static Result CopingAlong2(bool copeMain, UIApplication uiApp, bool UseCut = false, string transactionName = "")
        {
            var returnValue = Result.Succeeded;

            // Check if we have a valid reference to the application and document
            if (uiApp != null)
            {
                // A null, empty or whitespace-only name falls back to the localized command title,
                // so the undo entry always has a label.
                if (string.IsNullOrWhiteSpace(transactionName))
                {
                    transactionName = Localization.GetString("commandCopeAlong2");
                }
                // Created before the try so the finally block can dispose it on every path. It is
                // only started after the selection check, so an early return on a bad selection
                // disposes a transaction that never began.
                Transaction transaction = new Transaction(uiApp.ActiveUIDocument.Document, transactionName);
                try
                {
                    //START Transaction and Command Main
                    UseCut = false;
                    _uiApp = uiApp;
                    //Get Parameters
                    var oParameters = new Dictionary<string, object>();//Для длини

                    // Collects only FamilyInstance elements from the selection. Anything else
                    // selected, such as a grid or a wall, is dropped without notice and does not
                    // count toward the single-beam rule below.
                    List<FamilyInstance> oListMat = new List<FamilyInstance>();

                    // Goes through GetSelectionElements on the active document, so the command
                    // acts on whatever is selected when it is invoked.
                    foreach (var element in _uiApp.ActiveUIDocument.GetSelectionElements())
                    {
                        if (element as FamilyInstance != null)
                        {
                            oListMat.Add(element as FamilyInstance);
                        }
                    }
                    // Requires exactly one family instance whose category id, read through
                    // IntOrLong, equals the structural framing built-in category. Two selected
                    // beams, or one column, go to the message branch instead.
                    if (oListMat.Count == 1 && oListMat[0].Category.Id.IntOrLong() == unchecked((long)BuiltInCategory.OST_StructuralFraming))
                    {
                        //Transaction
                        transaction.Start();
                        if (!UseCut)
                        {
                            //Вибираэмо відстань за замовчуванням
                            oParameters["CopingDistanceTo"] =
                                Convert.ToDouble(RegistryConfig.LoadLastValue(Resources.SoftwareName,
                                    "SetDefaultCopingDistanceTo", "0")).Document_Length_DUT_FromApi(
                                    _uiApp.ActiveUIDocument.Document);

                            // The dictionary goes to the dialog by ref with CopingDistanceTo
                            // already set. That value is the last saved distance, or "0" when none
                            // exists, converted from internal API units into the document's
                            // display length units, so the user edits a value in familiar units.
                            var getCopingDistanceForm = new GetCopingDistanceForm(_uiApp.ActiveUIDocument.Document,
                                ref oParameters);
                            // Modal call; execution resumes only after the dialog closes. The
                            // edited dictionary is then read back from the form's m_params.
                            var copingDialogResult = getCopingDistanceForm.ShowDialog();
                            //Provide the reference with the modified parameters
                            oParameters = getCopingDistanceForm.m_params;
                            // Disposed before the result is checked, so the form is released on
                            // both the OK path and the cancel path.
                            getCopingDistanceForm.Dispose();

                            //Stop if the form was cancelled
                            if (copingDialogResult !=
                                DialogResult.OK)
                            {
                                // A cancelled dialog rolls back the transaction already started
                                // above. Succeeded is still returned, so cancelling is not
                                // reported to Revit as a failure.
                                if (transaction != null && transaction.GetStatus() == TransactionStatus.Started)
                                {
                                    transaction.RollBack();
                                }
                                return returnValue;
                            }

                            //Update Length Values with API convention
                            oParameters["CopingDistanceTo"] =
                                Convert.ToDouble(oParameters["CopingDistanceTo"]).Document_Length_DUT_ToApi(
                                    _uiApp.ActiveUIDocument.Document);
                            // Stores the value after conversion to API units. The next run's
                            // FromApi conversion therefore reverses it: a distance saved as 0.5
                            // internal units comes back as 0.5 converted into whatever length
                            // units the document shows.
                            RegistryConfig.SaveLastValue(Resources.SoftwareName, "SetDefaultCopingDistanceTo",
                                Convert.ToString(oParameters["CopingDistanceTo"]));

                            MakeCoping2(oListMat[0], (double) oParameters["CopingDistanceTo"], copeMain);
                        }
                        else
                        {
                            MakeCoping2(oListMat[0], 0, copeMain, UseCut);
                        }

                        // Committing once makes all copes and parameter changes made by
                        // MakeCoping2 a single undoable step.
                        transaction.Commit();
                    } //else Error only profile
                    else
                    {
                        // Reached when the selection is not exactly one structural framing
                        // instance. The message key is resolved by ShowMessage, and the
                        // transaction, never started, is only disposed.
                        Utilities.UtilitiesSortCope.ShowMessage("message008", Core.Core.FormProgressTitle);
                        return returnValue;
                    }
                } //Try
                catch
                {
                    // Any exception from the form, the registry or the coping work rolls back
                    // every change made so far in this command, so a half-coped set of beams is
                    // never committed.
                    if (transaction != null && transaction.GetStatus() == TransactionStatus.Started)
                    {
                        transaction.RollBack();
                    }
                    returnValue = Result.Failed;
                }
                finally
                {
                    // Runs on all exits, including the early returns inside the try, so the
                    // transaction object is always released.
                    transaction.Dispose();
                }
            }

            // Still Succeeded here unless the catch block changed it.
            return returnValue;
        }
        /// <summary>
        /// Finds its own neighbours and reads _uiApp for both the geometry factory and the
        /// document, so it must run after _uiApp is set and inside an open transaction. A main
        /// element that fails isBeam leaves the model untouched.
        /// </summary>
        public static void MakeCoping2(FamilyInstance oMainBeam, double copingDistance, bool copeMain, bool useCut = false)
        {
            if (!oMainBeam.isBeam())
            {
                return;
            }
            //Знаходимо потрібні rebro в мат.
            var oListMatMat = BeamUtils.GetBeamEdges(_uiApp.Application.Create, oMainBeam);
            //Get Beams Structurals
            var oListBeams = new List<FamilyInstance>();
            //Select all Beams
            var oBeamsAll = new FilteredElementCollector(_uiApp.ActiveUIDocument.Document);
            // A null bounding box makes the search fall back to every structural framing instance
            // in the document, which is slower but still runs the exact edge test below.
            BoundingBoxXYZ boundingBoxMat = oMainBeam.get_BoundingBox(null);
            // The outline is widened by a tolerance of 1.0 internal length unit, so beams that
            // only touch or sit slightly apart from the main beam still reach the exact test.
            if (boundingBoxMat != null)
            {
                //Get Bounding Box intersects
                BoundingBoxIntersectsFilter filter =
                    new BoundingBoxIntersectsFilter(new Outline(boundingBoxMat.Min, boundingBoxMat.Max), 1.0d);
                oBeamsAll = oBeamsAll.WherePasses(filter).OfCategory(BuiltInCategory.OST_StructuralFraming);
            }
            else
            {
                oBeamsAll = oBeamsAll.OfClass(typeof(FamilyInstance))
                    .OfCategory(BuiltInCategory.OST_StructuralFraming);
            }

            // The collector is only a coarse filter; a beam is kept only if one of the main beam's
            // edge lines actually intersects it.
            foreach (FamilyInstance fInstance in oBeamsAll.ToElements())
            {
                // Each candidate is tested inside its own try, so geometry that throws for one
                // beam skips only that beam and the rest are still examined.
                try
                {
                    if (fInstance.isBeam())
                    {
                        // Compares element ids so the main beam, which always passes its own
                        // bounding-box filter, is never coped against itself.
                        if (!oMainBeam.Id.IntOrLong().Equals(fInstance.Id.IntOrLong()))
                        {
                            foreach (var line in oListMatMat)
                            {
                                if (BeamUtils.FindIntersection(_uiApp.Application.Create, line, fInstance))
                                {
                                    oListBeams.Add(fInstance);
                                    // Leaving at the first matching edge adds each neighbour once,
                                    // even when several edges cross it.
                                    break;
                                }
                            }
                        }
                    }
                }
                catch (Exception e)
                {

                }
            }

            // Each neighbour is handled independently. With copeMain the main beam is the one
            // modified; otherwise every neighbour is modified and the main beam stays as it is.
            foreach (var oFInstance in oListBeams)
            {
                if (copeMain)
                {
                    if (!useCut)
                    {
                        // AddCoping is called on the main beam once per neighbour, so a beam met
                        // at both ends gets a cope from each.
                        oMainBeam.AddCoping(oFInstance);
                    }
                    else
                    {
                        // CanElementCutElement is asked whether the neighbour can cut the main
                        // beam. AddCutBetweenSolids then takes the element to be cut first and the
                        // cutting element second, so the main beam is the one cut.
                        CutFailureReason cutFailureReason;
                        if (
                            SolidSolidCutUtils.CanElementCutElement(oFInstance, oMainBeam, out cutFailureReason)
                        )
                        {
                            SolidSolidCutUtils.AddCutBetweenSolids(
                                _uiApp.ActiveUIDocument.Document,
                                oMainBeam,
                                oFInstance,
                                CutUtils.CUT_SPLIT_FACES);
                        }
                    }
                }
                else
                {
                    if(!useCut)
                    {
                        // The roles are reversed: the neighbour gets a cope from the main beam,
                        // and then receives the coping distance itself.
                        oFInstance.AddCoping(oMainBeam);
                        //Get Mat structural Parameters
                        Parameter oParCoping = ParameterUtilsAc.GetParameter(oFInstance,
                            BuiltInParameter.STRUCTURAL_COPING_DISTANCE);
                        // Framing without this parameter still keeps its cope; only the distance
                        // setting is skipped.
                        if (oParCoping != null)
                        {
                            oParCoping.Set(copingDistance);
                        }
                    }
                    else
                    {
                        // In cut mode the check and the cut swap roles too, so the main beam cuts
                        // the neighbour and no coping distance is written.
                        CutFailureReason cutFailureReason;
                        if (
                            SolidSolidCutUtils.CanElementCutElement(oMainBeam, oFInstance, out cutFailureReason)
                        )
                        {
                            SolidSolidCutUtils.AddCutBetweenSolids(
                                _uiApp.ActiveUIDocument.Document,
                                oFInstance,
                                oMainBeam,
                                CutUtils.CUT_SPLIT_FACES);
                        }
                    }
                }
            }

            //Set copping rest Coping distance to main beam
            if (copeMain && !useCut)
            {
                //Get Mat structural Parameters
                Parameter oParCoping = ParameterUtilsAc.GetParameter(oMainBeam,
                    BuiltInParameter.STRUCTURAL_COPING_DISTANCE);
                // Runs once after the loop, so the main beam gets the distance even when no
                // neighbour was found and no cope was added.
                if (oParCoping != null)
                {
                    oParCoping.Set(copingDistance);
                }
            }
        }
        /// <summary>
        /// Unlike the first overload, the caller supplies the candidates. There is no isBeam check
        /// on the main beam or the candidates, and no bounding-box search, but each candidate must
        /// still cross one of the main beam's edges. Cuts are made in the document of the uiApp
        /// passed in, not in the one stored in _uiApp.
        /// </summary>
        public static void MakeCoping2(FamilyInstance oMainBeam, List<FamilyInstance> otherBeams, double copingDistance, bool copeMain, UIApplication uiApp, bool useCut = false)
        {
            if (_uiApp == null)
            {
                _uiApp = uiApp;
            }
            //Знаходимо потрібні ребра в мат.
            var oListMatMat = BeamUtils.GetBeamEdges(_uiApp.Application.Create, oMainBeam);
            //Get Beams Structurals
            var oListBeams = new List<FamilyInstance>();

            // The caller's list is only pre-filtering input; candidates that no edge intersects
            // are dropped, and the main beam, if present, is skipped by id.
            foreach (FamilyInstance fInstance in otherBeams)
            {
                try
                {
                    if (!oMainBeam.Id.IntOrLong().Equals(fInstance.Id.IntOrLong()))
                    {
                        foreach (var line in oListMatMat)
                        {
                            if (BeamUtils.FindIntersection(_uiApp.Application.Create, line, fInstance))
                            {
                                oListBeams.Add(fInstance);
                                break;
                            }
                        }
                    }
                }
                catch (Exception e)
                {

                }
            }

            foreach (var oFInstance in oListBeams)
            {
                if (copeMain)
                {
                    if (!useCut)
                    {
                        oMainBeam.AddCoping(oFInstance);
                    }
                    else
                    {
                        CutFailureReason cutFailureReason;
                        if (
                            (SolidSolidCutUtils.CanElementCutElement(oFInstance, oMainBeam, out cutFailureReason) && SolidSolidCutUtils.IsAllowedForSolidCut(oFInstance))
                        )
                        {
                            SolidSolidCutUtils.AddCutBetweenSolids(
                                uiApp.ActiveUIDocument.Document,
                                oMainBeam,
                                oFInstance,
                                CutUtils.CUT_SPLIT_FACES);
                        }
                    }
                }
                else
                {
                    if (!useCut)
                    {
                        // Same as the first overload: the neighbour is coped and given the coping
                        // distance when it has the parameter.
                        oFInstance.AddCoping(oMainBeam);
                        //Get Mat structural Parameters
                        Parameter oParCoping = ParameterUtilsAc.GetParameter(oFInstance,
                            BuiltInParameter.STRUCTURAL_COPING_DISTANCE);
                        if (oParCoping != null)
                        {
                            oParCoping.Set(copingDistance);
                        }
                    }
                    else
                    {
                        // The main beam must be able to cut the neighbour. The neighbour is then
                        // passed first to AddCutBetweenSolids as the element being cut.
                        CutFailureReason cutFailureReason;
                        if (
                            SolidSolidCutUtils.CanElementCutElement(oMainBeam, oFInstance, out cutFailureReason)
                        )
                        {
                            SolidSolidCutUtils.AddCutBetweenSolids(
                                uiApp.ActiveUIDocument.Document,
                                oFInstance,
                                oMainBeam,
                                CutUtils.CUT_SPLIT_FACES);
                        }
                    }
                }
            }

            //Set copping rest Coping distance to main beam
            if (copeMain && !useCut)
            {
                //Get Mat structural Parameters
                Parameter oParCoping = ParameterUtilsAc.GetParameter(oMainBeam,
                    BuiltInParameter.STRUCTURAL_COPING_DISTANCE);
                // The main beam receives the distance only when it was the one being coped and
                // copes, not cuts, were requested.
                if (oParCoping != null)
                {
                    oParCoping.Set(copingDistance);
                }
            }
        }
        /// <summary>
        /// Same candidate filtering and copeMain coping as the list overload of MakeCoping2. In
        /// copeMain cut mode, however, it uses the location lines of the two beams to decide which
        /// one is cut. _uiApp is set only if still null; cuts go to the passed uiApp's document.
        /// </summary>
        public static void MakeCoping3(FamilyInstance oMainBeam, List<FamilyInstance> otherBeams, double copingDistance, bool copeMain, UIApplication uiApp, Document doc,bool useCut = false)
        {
            if (_uiApp == null)
            {
                _uiApp = uiApp;
            }
            //Знаходимо потрібні ребра в мат.
            var oListMatMat = BeamUtils.GetBeamEdges(_uiApp.Application.Create, oMainBeam);
            //Get Beams Structurals
            var oListBeams = new List<FamilyInstance>();

            foreach (FamilyInstance fInstance in otherBeams)
            {
                try
                {
                    if (!oMainBeam.Id.IntOrLong().Equals(fInstance.Id.IntOrLong()))
                    {
                        foreach (var line in oListMatMat)
                        {
                            if (BeamUtils.FindIntersection(_uiApp.Application.Create, line, fInstance))
                            {
                                oListBeams.Add(fInstance);
                                break;
                            }
                        }
                    }
                }
                catch (Exception e)
                {

                }
            }

            // The main beam's location line is read once, outside the loop, to be compared with
            // each neighbour's location line.
            var lineMainBeam = (oMainBeam.Location as LocationCurve).Curve as Line;
            foreach (var oFInstance in oListBeams)
            {
                if (copeMain)
                {
                    if (!useCut)
                    {
                        oMainBeam.AddCoping(oFInstance);
                    }
                    else
                    {
                        var lineInstance = (oFInstance.Location as LocationCurve).Curve as Line;
                        
                        
                        List<XYZ> intersectedPoint;
                        // GetIntersections compares the two bounded location lines; the Disjoint
                        // result means the segments themselves do not meet.
                        var resGetIntersections = IntersectionUtils.GetIntersections(lineMainBeam,lineInstance,out intersectedPoint);
                        if (resGetIntersections == SetComparisonResult.Disjoint)
                        {
                            // The main line is extended without bounds. If the neighbour's segment
                            // meets that extension, it lies beyond an end of the main beam along
                            // its axis, and the main beam is still cut. Example: main from (0,0,0)
                            // to (10,0,0) and neighbour from (12,-1,0) to (12,1,0) are disjoint as
                            // segments, but the extension meets the neighbour at (12,0,0). When no
                            // point is returned, the branch below swaps the roles.
                            if (IntersectionUtils.GetLinesIntersectionPoint(LineUtils.MakeLineUnbound(lineMainBeam), lineInstance) != null)
                            {
                                CutFailureReason cutFailureReason;
                                if (
                                    SolidSolidCutUtils.CanElementCutElement(oFInstance, oMainBeam, out cutFailureReason) && SolidSolidCutUtils.IsAllowedForSolidCut(oFInstance)
                                )
                                {
                                    SolidSolidCutUtils.AddCutBetweenSolids(
                                        uiApp.ActiveUIDocument.Document,
                                        oMainBeam,
                                        oFInstance,
                                        CutUtils.CUT_SPLIT_FACES);
                                }
                            }
                            //if the interseccion is on the tip of the curve element the calculcuted doesnt detect the intersection as intersecion because dosnt manage within the precision of the measurment
                            //and the internalment creates par planes (the Beam and the intersection are a bit separeted with the orientation giving that we are in the same line
                            else
                            {
                                // Here the cut direction flips: the neighbour is passed first to
                                // AddCutBetweenSolids and is cut by the main beam. Both the
                                // permission check and IsAllowedForSolidCut are still evaluated on
                                // the neighbour.
                                CutFailureReason cutFailureReason;
                                if (
                                    SolidSolidCutUtils.CanElementCutElement(oFInstance, oMainBeam, out cutFailureReason) && SolidSolidCutUtils.IsAllowedForSolidCut(oFInstance)
                                )
                                {
                                    SolidSolidCutUtils.AddCutBetweenSolids(
                                        uiApp.ActiveUIDocument.Document,
                                        oFInstance,
                                        oMainBeam,
                                        CutUtils.CUT_SPLIT_FACES);
                                }
                            }
                        }
                        else
                        {
                            // Any result other than Disjoint, meaning the bounded lines meet or
                            // overlap, keeps the usual direction: the main beam is cut by the
                            // neighbour.
                            CutFailureReason cutFailureReason;
                            if (
                                SolidSolidCutUtils.CanElementCutElement(oFInstance, oMainBeam, out cutFailureReason) && SolidSolidCutUtils.IsAllowedForSolidCut(oFInstance)
                            )
                            {
                                SolidSolidCutUtils.AddCutBetweenSolids(
                                    uiApp.ActiveUIDocument.Document,
                                    oMainBeam,
                                    oFInstance,
                                    CutUtils.CUT_SPLIT_FACES);
                            }
                        }
                    }
                }
                else
                {
                    // The non-main branch is the same as in MakeCoping2: copes with a coping
                    // distance, or a plain solid cut of the neighbour by the main beam.
                    if (!useCut)
                    {
                        oFInstance.AddCoping(oMainBeam);
                        //Get Mat structural Parameters
                        Parameter oParCoping = ParameterUtilsAc.GetParameter(oFInstance,
                            BuiltInParameter.STRUCTURAL_COPING_DISTANCE);
                        if (oParCoping != null)
                        {
                            oParCoping.Set(copingDistance);
                        }
                    }
                    else
                    {
                        CutFailureReason cutFailureReason;
                        if (
                            SolidSolidCutUtils.CanElementCutElement(oMainBeam, oFInstance, out cutFailureReason)
                        )
                        {
                            SolidSolidCutUtils.AddCutBetweenSolids(
                                uiApp.ActiveUIDocument.Document,
                                oFInstance,
                                oMainBeam,
                                CutUtils.CUT_SPLIT_FACES);
                        }
                    }
                }
            }

            //Set copping rest Coping distance to main beam
            if (copeMain && !useCut)
            {
                //Get Mat structural Parameters
                Parameter oParCoping = ParameterUtilsAc.GetParameter(oMainBeam,
                    BuiltInParameter.STRUCTURAL_COPING_DISTANCE);
                // As in the other variants, the main beam gets the distance once, after all
                // neighbours, only in copeMain coping mode.
                if (oParCoping != null)
                {
                    oParCoping.Set(copingDistance);
                }
            }
        }
        /// <summary>
        /// Returns, in radians, the angle to the X axis of the last listed beam whose direction
        /// folds to strictly between 0.1 and 90 degrees. Beams that are level with X, or exactly at
        /// 90, leave the result unchanged, and an empty list returns 0.
        /// </summary>
        private static double FindAngleForTopLineEnd(List<FamilyInstance> oListBeams)
        {
            var angleToBas = 0.0;
            foreach (FamilyInstance fInstance in oListBeams)
            {
                LocationCurve lCurce = fInstance.Location as LocationCurve;
                if (lCurce != null)
                {
                    // Only the location line's direction matters; the beam's position plays no
                    // part in the angle.
                    XYZ oDir = (lCurce.Curve as Line).Direction;
                    double angle = oDir.AngleTo(XYZ.BasisX);
                    double angleGradus = angle * 180 / Math.PI;
                    // AngleTo gives 0 to 180 degrees, so directions above 90 are reversed to fold
                    // them into 0 to 90. Example: direction (-1,1,0) gives 135 degrees; reversed
                    // to (1,-1,0) it gives 45, and 0.785 radians is kept.
                    if (angleGradus > 90)
                    {
                        angle = (-oDir).AngleTo(XYZ.BasisX);
                        angleGradus = angle * 180 / Math.PI;
                    }

                    if (Math.Abs(angleGradus-180) < 0.0001)
                    {
                       angleToBas = 0;
                    }
                    // The 0.1-degree lower bound treats nearly X-aligned beams as level. A
                    // direction of (1,0,0) gives 0 degrees and does not replace a previously found
                    // angle.
                    if (angleGradus > 0.1 && angleGradus < 90)
                    {
                        angleToBas = angle;
                    }
                }
            }

            return angleToBas;
        }
        
        /// <summary>
        /// Same search and coping as the first MakeCoping2 overload, but every document and
        /// geometry call goes through the doc argument, so it does not depend on _uiApp. The caller
        /// must hold an open transaction.
        /// </summary>
        public static void MakeCoping2EPP(Document doc,FamilyInstance oMainBeam, double copingDistance, bool copeMain, bool useCut = false)
        {
            if (!oMainBeam.isBeam())
            {
                return;
            }
            //Знаходимо потрібні rebro в мат.
            var oListMatMat = BeamUtils.GetBeamEdges(doc.Application.Create, oMainBeam);
            //Get Beams Structurals
            var oListBeams = new List<FamilyInstance>();
            //Select all Beams
            var oBeamsAll = new FilteredElementCollector(doc);
            // With no bounding box available, the search again falls back to all structural
            // framing instances in doc.
            BoundingBoxXYZ boundingBoxMat = oMainBeam.get_BoundingBox(null);
            if (boundingBoxMat != null)
            {
                //Get Bounding Box intersects
                BoundingBoxIntersectsFilter filter =
                    new BoundingBoxIntersectsFilter(new Outline(boundingBoxMat.Min, boundingBoxMat.Max), 1.0d);
                oBeamsAll = oBeamsAll.WherePasses(filter).OfCategory(BuiltInCategory.OST_StructuralFraming);
            }
            else
            {
                oBeamsAll = oBeamsAll.OfClass(typeof(FamilyInstance))
                    .OfCategory(BuiltInCategory.OST_StructuralFraming);
            }

            foreach (FamilyInstance fInstance in oBeamsAll.ToElements())
            {
                try
                {
                    if (fInstance.isBeam())
                    {
                        if (!oMainBeam.Id.IntOrLong().Equals(fInstance.Id.IntOrLong()))
                        {
                            foreach (var line in oListMatMat)
                            {
                                // The intersection test uses doc's application factory instead of
                                // _uiApp, keeping the method usable before CopingAlong2 has ever
                                // run.
                                if (BeamUtils.FindIntersection(doc.Application.Create, line, fInstance))
                                {
                                    oListBeams.Add(fInstance);
                                    break;
                                }
                            }
                        }
                    }
                }
                catch (Exception e)
                {

                }
            }

            // Coping and cut directions match the first overload, including the absence of the
            // extra IsAllowedForSolidCut check in copeMain cut mode.
            foreach (var oFInstance in oListBeams)
            {
                if (copeMain)
                {
                    if (!useCut)
                    {
                        oMainBeam.AddCoping(oFInstance);
                    }
                    else
                    {
                        CutFailureReason cutFailureReason;
                        if (
                            SolidSolidCutUtils.CanElementCutElement(oFInstance, oMainBeam, out cutFailureReason)
                        )
                        {
                            SolidSolidCutUtils.AddCutBetweenSolids(
                                doc,
                                oMainBeam,
                                oFInstance,
                                CutUtils.CUT_SPLIT_FACES);
                        }
                    }
                }
                else
                {
                    if (!useCut)
                    {
                        oFInstance.AddCoping(oMainBeam);
                        //Get Mat structural Parameters
                        Parameter oParCoping = ParameterUtilsAc.GetParameter(oFInstance,
                            BuiltInParameter.STRUCTURAL_COPING_DISTANCE);
                        if (oParCoping != null)
                        {
                            oParCoping.Set(copingDistance);
                        }
                    }
                    else
                    {
                        CutFailureReason cutFailureReason;
                        if (
                            SolidSolidCutUtils.CanElementCutElement(oMainBeam, oFInstance, out cutFailureReason)
                        )
                        {
                            SolidSolidCutUtils.AddCutBetweenSolids(
                                doc,
                                oFInstance,
                                oMainBeam,
                                CutUtils.CUT_SPLIT_FACES);
                        }
                    }
                }
            }

            //Set copping rest Coping distance to main beam
            if (copeMain && !useCut)
            {
                //Get Mat structural Parameters
                Parameter oParCoping = ParameterUtilsAc.GetParameter(oMainBeam,
                    BuiltInParameter.STRUCTURAL_COPING_DISTANCE);
                // Only in copeMain coping mode does the main beam receive the distance, once,
                // after the loop.
                if (oParCoping != null)
                {
                    oParCoping.Set(copingDistance);
                }
            }
        }
        /// <summary>
        /// Like MakeCoping2EPP, but the caller's list replaces the bounding-box search. Candidates
        /// must still pass isBeam, differ from the main beam and cross one of its edges.
        /// </summary>
        public static void MakeCoping2EPP_OnlySpecifiedIntersecting(Document doc, FamilyInstance oMainBeam,List<FamilyInstance> itersectingElements, double copingDistance, bool copeMain, bool useCut = false)
        {
            if (!oMainBeam.isBeam())
            {
                return;
            }
            //Знаходимо потрібні rebro в мат.
            var oListMatMat = BeamUtils.GetBeamEdges(doc.Application.Create, oMainBeam);
            //Get Beams Structurals
            var oListBeams = new List<FamilyInstance>();

            // Exceptions for one listed element are swallowed per element, so a bad entry does not
            // stop the rest of the list.
            foreach (FamilyInstance fInstance in itersectingElements)
            {
                try
                {
                    if (fInstance.isBeam())
                    {
                        if (!oMainBeam.Id.IntOrLong().Equals(fInstance.Id.IntOrLong()))
                        {
                            foreach (var line in oListMatMat)
                            {
                                if (BeamUtils.FindIntersection(doc.Application.Create, line, fInstance))
                                {
                                    oListBeams.Add(fInstance);
                                    break;
                                }
                            }
                        }
                    }
                }
                catch (Exception e)
                {

                }
            }

            // From here on the behaviour is identical to MakeCoping2EPP for the filtered
            // neighbours.
            foreach (var oFInstance in oListBeams)
            {
                if (copeMain)
                {
                    if (!useCut)
                    {
                        oMainBeam.AddCoping(oFInstance);
                    }
                    else
                    {
                        CutFailureReason cutFailureReason;
                        if (
                            SolidSolidCutUtils.CanElementCutElement(oFInstance, oMainBeam, out cutFailureReason)
                        )
                        {
                            SolidSolidCutUtils.AddCutBetweenSolids(
                                doc,
                                oMainBeam,
                                oFInstance,
                                CutUtils.CUT_SPLIT_FACES);
                        }
                    }
                }
                else
                {
                    if (!useCut)
                    {
                        oFInstance.AddCoping(oMainBeam);
                        //Get Mat structural Parameters
                        Parameter oParCoping = ParameterUtilsAc.GetParameter(oFInstance,
                            BuiltInParameter.STRUCTURAL_COPING_DISTANCE);
                        if (oParCoping != null)
                        {
                            oParCoping.Set(copingDistance);
                        }
                    }
                    else
                    {
                        CutFailureReason cutFailureReason;
                        if (
                            SolidSolidCutUtils.CanElementCutElement(oMainBeam, oFInstance, out cutFailureReason)
                        )
                        {
                            SolidSolidCutUtils.AddCutBetweenSolids(
                                doc,
                                oFInstance,
                                oMainBeam,
                                CutUtils.CUT_SPLIT_FACES);
                        }
                    }
                }
            }

            //Set copping rest Coping distance to main beam
            if (copeMain && !useCut)
            {
                //Get Mat structural Parameters
                Parameter oParCoping = ParameterUtilsAc.GetParameter(oMainBeam,
                    BuiltInParameter.STRUCTURAL_COPING_DISTANCE);
                if (oParCoping != null)
                {
                    oParCoping.Set(copingDistance);
                }
            }
        }
        /// <summary>
        /// The caller's list is used as given for copeMain: no edge test is run on that path. For
        /// the other direction, each neighbour must cross an edge or the axis line of the main
        /// beam, unless checkForIntersection is false. In cut mode, onlyCutWithVoid limits the work
        /// to instance void cuts; otherwise a solid cut is added after the void cut.
        /// </summary>
        public static void MakeCoping2EPP3(Document doc, FamilyInstance oMainBeam, List<FamilyInstance> oListBeams,bool onlyCutWithVoid, double copingDistance, bool copeMain, bool useCut = false,bool checkForIntersection= true)
        {
            if (!oMainBeam.isBeam())
            {
                return;
            }
            //Знаходимо потрібні rebro в мат.
            var oListMatMat = BeamUtils.GetBeamEdges(doc.Application.Create, oMainBeam);
			//Add the curve of the main beam for a match when we have intersection like a line ->
            Line lCurve = LocationUtils.GetLocationCurveCurve(oMainBeam) as Line;
			if (lCurve != null)
			{
				// Adding the main beam's axis lets a neighbour that meets the beam only along its
				// line, such as end to end, pass the intersection test. A curved location gives
				// null and only the edges are used.
				oListMatMat.Add(lCurve);
			}

            foreach (var oFInstance in oListBeams)
            {
                if (copeMain)
                {
                    if (!useCut)
                    {
                        oMainBeam.AddCoping(oFInstance);
                    }
                    else
                    {
                        if (onlyCutWithVoid)
                        {
                            // The void cut is attempted only when CantCutVoids returns true for
                            // the main beam and this neighbour. A throw from AddInstanceVoidCut is
                            // swallowed so the remaining neighbours are still processed.
                            if(oMainBeam.CantCutVoids(oFInstance))
                            {
                                try
                                {
                                    InstanceVoidCutUtils.AddInstanceVoidCut(
                                        doc,
                                        oMainBeam,
                                        oFInstance);
                                }
                                catch
                                {
                                    
                                }
                                
                            }
                        }
                        else
                        {
                            // The non-void-only path repeats the same guarded void cut and then
                            // goes on to the solid cut below, so one neighbour can produce both
                            // kinds of cut.
                            if(oMainBeam.CantCutVoids(oFInstance))
                            {
                                try
                                {
                                    InstanceVoidCutUtils.AddInstanceVoidCut(
                                        doc,
                                        oMainBeam,
                                        oFInstance);
                                }
                                catch
                                {
                                    
                                }
                                
                            }
                            
                            // Unlike the void cut, the solid cut is not wrapped in a try here, so
                            // an exception from it reaches the caller and stops the loop.
                            if(oMainBeam.CantCutSolids(oFInstance))
                            {
                                SolidSolidCutUtils.AddCutBetweenSolids(
                                    doc,
                                    oMainBeam,
                                    oFInstance,
                                    CutUtils.CUT_SPLIT_FACES);
                            }

                        } 
                    }
                }
                else
                {
                    // Reset for each neighbour; it decides whether this neighbour is coped or cut
                    // against the main beam.
                    bool checkForCopingMid = false;
                    if(checkForIntersection)
                    {
                        // Stops at the first edge or axis line that meets the neighbour, since one
                        // hit is enough.
                        foreach (var line in oListMatMat)
                        {
                            if (BeamUtils.FindIntersection(doc.Application.Create, line, oFInstance))
                            {
                                checkForCopingMid=true;
                                break;
                            }
                        }
                    }
                    else
                    {
                        // With checking turned off, every listed neighbour is treated as
                        // intersecting and processed.
                        checkForCopingMid=true;
                    }
                    if (checkForCopingMid)
                    {
                        if (!useCut)
                        {
                            // The neighbour gets the cope and the coping distance, exactly as in
                            // the other variants.
                            oFInstance.AddCoping(oMainBeam);
                            //Get Mat structural Parameters
                            Parameter oParCoping = ParameterUtilsAc.GetParameter(oFInstance,
                                BuiltInParameter.STRUCTURAL_COPING_DISTANCE);
                            if (oParCoping != null)
                            {
                                oParCoping.Set(copingDistance);
                            }
                        }
                        else
                        {
                            if (onlyCutWithVoid)
                            {
                                // The roles are reversed from the copeMain branch: the neighbour
                                // is the first argument to the CantCutVoids check and to
                                // AddInstanceVoidCut.
                                if(oFInstance.CantCutVoids(oMainBeam))
                                {
                                    try
                                    {
                                        InstanceVoidCutUtils.AddInstanceVoidCut(
                                            doc,
                                            oFInstance,
                                            oMainBeam);
                                    }
                                    catch
                                    {
                                        
                                    }
                                    
                                }
                            }
                            else
                            {
                                if(oFInstance.CantCutVoids(oMainBeam))
                                {
                                    try
                                    {
                                        InstanceVoidCutUtils.AddInstanceVoidCut(
                                            doc,
                                            oFInstance,
                                            oMainBeam);
                                    }
                                    catch
                                    {
                                        
                                    }
                                    
                                }
                                
                                // The solid cut is again made without a surrounding try; the
                                // neighbour is passed first, as the element being cut.
                                if(oFInstance.CantCutSolids(oMainBeam))
                                {
                                    SolidSolidCutUtils.AddCutBetweenSolids(
                                        doc,
                                        oFInstance,
                                        oMainBeam,
                                        CutUtils.CUT_SPLIT_FACES);
                                }    
                                
                            }
                        }
                    } 
                }
            }

            //Set copping rest Coping distance to main beam
            if (copeMain && !useCut)
            {
                //Get Mat structural Parameters
                Parameter oParCoping = ParameterUtilsAc.GetParameter(oMainBeam,
                    BuiltInParameter.STRUCTURAL_COPING_DISTANCE);
                // Written only when the main beam was coped in copeMain coping mode; cut modes
                // never touch the coping distance.
                if (oParCoping != null)
                {
                    oParCoping.Set(copingDistance);
                }
            }
        }

    }
}
