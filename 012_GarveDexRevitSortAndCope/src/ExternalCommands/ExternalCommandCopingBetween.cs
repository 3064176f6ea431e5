/*
 * Applies copes or solid cuts to straight structural framing beams that span between two
 * user-selected main beams in a Revit model. CopingBetween is the command entry. It checks that
 * the selection holds exactly two structural framing instances and opens a transaction. It asks
 * for a coping distance through a form seeded from the registry, saves the new value back, then
 * calls MakeCoping. MakeCoping finds beams whose bounding boxes touch both main beams and keeps
 * those whose location lines cross both main lines with an endpoint on each. It then sets their
 * end extensions from a width-and-angle offset, adds copes and sets the coping distance, or adds
 * solid cuts instead. MakeCoping reads the document through the static _uiApp, which CopingBetween
 * assigns first; MakeCopingEPP runs the same steps against the main beam's own document.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using GarveDex.Revit.Extentions;
using GarveDex.Revit.SortAndCope.Core;
using GarveDex.Revit.SortAndCope.Forms;
using GarveDex.Revit.SortAndCope.Utilities;
using Ac.Mui;
using GarveDex.Utilities.Extensions;
using Logging = GarveDex.LoggingUtility;
using System;
using System.Collections.Generic;
using System.Linq;
using GarveDex.Licensing;
using Autodesk.Revit.UI.Events;
using GarveDex.Utilities;
using GarveDex.Geometry;
using GarveDex.ElementUtils;
using GarveDex.Revit.UnitUtilities;
using System.Windows.Forms;

namespace GarveDex.Revit.SortAndCope.ExternalCommands
{
    /// <summary>
    /// Holds only static members. The _uiApp field is shared state: CopingBetween writes it and
    /// MakeCoping reads it, so MakeCoping needs that assignment to have happened before it is
    /// called.
    /// </summary>
    public class ExternalCommandCopingBetween
    {

        // Revit application
        public static UIApplication _uiApp;



        /// <summary>
        /// Returns Succeeded when uiApp is null, when the selection is rejected and when the user
        /// cancels the form. It returns Failed only when an exception escapes the try block, after
        /// rolling back any started transaction.
        /// </summary>
        public static Result CopingBetween(UIApplication uiApp, bool UseCut = false)
        {
            
            Result rst = Result.Succeeded;
            if (uiApp != null)
            {
                // The transaction is created here but started only after the selection checks
                // pass, so the early returns for a bad selection leave nothing to roll back; the
                // finally block disposes it on every path.
                Transaction tx = new Transaction(uiApp.ActiveUIDocument.Document, Localization.GetString("commandCopingBetween"));

                try
                {
                    UseCut = false;
                    // set application
                    _uiApp = uiApp;

                    // Passed by ref to the form, which reads the preset CopingDistanceTo entry and
                    // hands its values back through m_params.
                    Dictionary<string, object> resultFromForm = new Dictionary<string, object>();
                    List<FamilyInstance> items = new List<FamilyInstance>();
                    // Only FamilyInstance elements are kept, and other selected elements are
                    // dropped before the count test, so two beams plus a grid line still count as
                    // two.
                    foreach (Element oElement in SelectionUtils.GetSelectionElements(uiApp.ActiveUIDocument))
                    {
                        if (oElement is FamilyInstance)
                        {
                            items.Add(oElement as FamilyInstance);
                        }
                    }

                    // Exactly two instances are required; none, one or three show message010 and
                    // return without touching the model.
                    if (items.Count == 2)
                    {
                        // Both instances must be in the Structural Framing category, compared
                        // through the category id's integer value; a column paired with a beam
                        // fails here.
                        if (items[0].Category.Id.IntOrLong() == (long)BuiltInCategory.OST_StructuralFraming & items[1].Category.Id.IntOrLong() == (long)BuiltInCategory.OST_StructuralFraming)
                        {
                            // An exception from Start is swallowed; the later Commit and RollBack
                            // calls check GetStatus first, so they act only on a transaction that
                            // actually started.
                            try {tx.Start();} catch{ }

                            if (!UseCut)
                            {
                               
                                // The last distance is kept in the registry in internal length
                                // units, with the string "0" as default. It is converted to the
                                // document's display units here so the form shows it in those
                                // units.
                                resultFromForm["CopingDistanceTo"] = UnitsFromApiConversionExtensionMethods.Document_Length_DUT_FromApi(Convert.ToDouble(GarveDex.Revit.Extentions.Utilities.RegistryConfig.LoadLastValue(Properties.Resources.SoftwareName, "SetDefaultCopingDistanceTo", "0")), uiApp.ActiveUIDocument.Document);
                                GetCopingDistanceForm getCopingDistanceForm = new GetCopingDistanceForm(uiApp.ActiveUIDocument.Document, ref resultFromForm);
                                var dialogResult = getCopingDistanceForm.ShowDialog();
                                // m_params replaces the local dictionary, so the value read below
                                // is the one the user entered rather than the preset.
                                resultFromForm = getCopingDistanceForm.m_params;
                                getCopingDistanceForm.Dispose();

                                // Any result other than OK rolls back the started transaction and
                                // still reports Succeeded.
                                if (dialogResult != System.Windows.Forms.DialogResult.OK)
                                {
                                    if (tx != null && tx.GetStatus() == TransactionStatus.Started)
                                    {
                                        tx.RollBack();
                                    }
                                    return rst;
                                }

                                // The entered value is converted back to internal units before it
                                // is both saved and used, so the registry value read at the top is
                                // in the same units it was written in.
                                resultFromForm["CopingDistanceTo"] = UnitsToApiConversionExtensionMethods.Document_Length_DUT_ToApi(Convert.ToDouble(resultFromForm["CopingDistanceTo"]), uiApp.ActiveUIDocument.Document);
                                GarveDex.Revit.Extentions.Utilities.RegistryConfig.SaveLastValue(Properties.Resources.SoftwareName, "SetDefaultCopingDistanceTo", Convert.ToString(resultFromForm["CopingDistanceTo"]));


                                // items[0] and items[1] become the two main beams. Their order
                                // does not change which beams are found, but it decides which
                                // extension is kept when both main lines touch the same end of a
                                // framing beam.
                                MakeCoping(items[0], items[1], (double)resultFromForm["CopingDistanceTo"], false);
                            }
                            else
                            {
                                MakeCoping(items[0], items[1], 0, UseCut);
                            }

                            // Commit errors are swallowed, so rst stays Succeeded even if the
                            // commit throws.
                            try {
                                if (tx != null && tx.GetStatus() == TransactionStatus.Started)
                                {
                                    tx.Commit();
                                }
                            }
                            catch {}
                        }
                        else
                        {
                            // Reached when two instances are selected but at least one is not
                            // structural framing; the same message as a wrong count is shown.
                            UtilitiesSortCope.ShowMessage("message010", Core.Core.FormProgressTitle);
                            return Result.Succeeded;
                        }
                    }
                    else
                    {
                        UtilitiesSortCope.ShowMessage("message010", Core.Core.FormProgressTitle);
                        return Result.Succeeded;
                    }

                }
                catch { 
                
                    // Any exception from the selection, form, conversion or MakeCoping ends here;
                    // a started transaction is rolled back so no partial extensions or copes
                    // remain.
                    rst = Result.Failed;
                    if (tx != null && tx.GetStatus() == TransactionStatus.Started)
                    {
                        tx.RollBack();
                    }

                }
                finally
                {
                    tx.Dispose();
                }
            }

            return rst;
        }


        /// <summary>
        /// Modifies framing beams, so it must run inside an open transaction, and it needs _uiApp
        /// set for the element search. It returns without change if either element fails
        /// Core.isBeam. When useCut is true it adds solid cuts; otherwise it sets extensions and
        /// copes.
        /// </summary>
        public static void MakeCoping(FamilyInstance oMainBeam1, FamilyInstance oMainBeam2, double copingDistance, bool useCut = false)
        {


            if (!Core.Core.isBeam(oMainBeam1))
            {
                return;
            }

            if (!Core.Core.isBeam(oMainBeam2))
            {
                return;
            }

            LocationCurve oMainBeamLocation1 = oMainBeam1.Location as LocationCurve;
            Line oMainBeamLine1 = null;
            XYZ oMainBeamLineStart1 = null;
            XYZ oMainBeamLineEnd1 = null;


            LocationCurve oMainBeamLocation2 = oMainBeam2.Location as LocationCurve;
            Line oMainBeamLine2 = null;
            XYZ oMainBeamLineStart2 = null;
            XYZ oMainBeamLineEnd2 = null;


            // Only a straight location curve yields a Line; the lines, not the endpoints, feed the
            // intersection and projection tests below.
            if (oMainBeamLocation1.Curve is Line)
            {
                oMainBeamLine1 = oMainBeamLocation1.Curve as Line;
                oMainBeamLineStart1 = CurveUtils.GetEndPoint(oMainBeamLine1, 0);
                oMainBeamLineEnd1 = CurveUtils.GetEndPoint(oMainBeamLine1, 1);
            }




            if (oMainBeamLocation2.Curve is Line)
            {
                oMainBeamLine2 = oMainBeamLocation2.Curve as Line;
                oMainBeamLineStart2 = CurveUtils.GetEndPoint(oMainBeamLine2, 0);
                oMainBeamLineEnd2 = CurveUtils.GetEndPoint(oMainBeamLine2, 1);
            }

            // Searches the active document held in _uiApp rather than the beams' own Document,
            // unlike MakeCopingEPP.
            FilteredElementCollector colFam = new FilteredElementCollector(_uiApp.ActiveUIDocument.Document);
            BoundingBoxXYZ bbmax = oMainBeam1.get_BoundingBox(null);
            BoundingBoxXYZ bbscope = oMainBeam2.get_BoundingBox(null);

            if (bbmax != null)
            {
                // Each outline is widened by a tolerance of 1.0 internal unit (one foot), so a
                // beam ending slightly short of a main beam's box still qualifies. The AND keeps
                // only elements near both main beams.
                BoundingBoxIntersectsFilter BBfilter = new BoundingBoxIntersectsFilter(new Outline(bbmax.Min, bbmax.Max), 1.0);
                BoundingBoxIntersectsFilter BBfilter2 = new BoundingBoxIntersectsFilter(new Outline(bbscope.Min, bbscope.Max), 1.0);

                LogicalAndFilter combinedFilter = new LogicalAndFilter(BBfilter, BBfilter2);
                colFam = colFam.WherePasses(combinedFilter).OfCategory(BuiltInCategory.OST_StructuralFraming);

            }
            else
            {
                // Without a bounding box for the first main beam, the search falls back to every
                // structural framing instance in the document, and the intersection tests below do
                // all the filtering.
                colFam = colFam.OfClass(typeof(FamilyInstance)).OfCategory(BuiltInCategory.OST_StructuralFraming);
            }

            foreach (FamilyInstance oBeam in colFam.ToElements())
            {
                if (Core.Core.isBeam(oBeam))
                {

                    LocationCurve oBeamLocation = oBeam.Location as LocationCurve;
                    Line LineFamilia = null;


                    // Curved framing is skipped; the projection and intersection tests here work
                    // only on straight lines.
                    if (oBeamLocation.Curve is Line)
                    {
                        LineFamilia = oBeamLocation.Curve as Line;


                        List<XYZ> resultsBeamMain1;
                        List<XYZ> resultsBeamMain2;

                        // A beam is processed only when its line meets both main lines
                        // (GetIntersections reports Overlap for each); a beam touching just one
                        // main beam is left unchanged.
                        if (IntersectionUtils.GetIntersections(oMainBeamLine1, LineFamilia, out resultsBeamMain1) == SetComparisonResult.Overlap && IntersectionUtils.GetIntersections(oMainBeamLine2, LineFamilia, out resultsBeamMain2) == SetComparisonResult.Overlap)
                        {
                            if (!useCut)
                            {
                                // Extension at the end resting on main beam 1: half the main
                                // beam's B value divided by the sine of the acute angle, plus half
                                // the framing beam's B divided by Core.Tangent of that angle.
                                // Example: main B 0.5 at 60° gives a first term of 0.25 / 0.866 ≈
                                // 0.289; at 90° it is exactly 0.25.
                                double beamMainHalfWidth1 = oMainBeam1.GetBeamBTransformed() / 2;
                                double beamMainDistanceProjected1 = 0;
                                double AngleMainAndFamily1 = oMainBeam1.Angle(oBeam);
                                // Angles above 90° fold to their supplement so that both terms use
                                // the acute angle; for example 150° becomes 30°.
                                if (AngleMainAndFamily1 > Math.PI / 2)
                                {
                                    AngleMainAndFamily1 = Math.PI - AngleMainAndFamily1;
                                }
                                // Despite its name, this holds the framing beam's full B value;
                                // the formula below halves it.
                                double BeamCuttingHalfWidth1 = oBeam.GetBeamBTransformed();
                                beamMainDistanceProjected1 = (beamMainHalfWidth1 / Math.Sin(AngleMainAndFamily1)) + ((BeamCuttingHalfWidth1 / 2) / Core.Core.Tangent(AngleMainAndFamily1));


                                double beamMainDistanceProjected2 = 0;
                                double AngleMainAndFamily2 = oMainBeam2.Angle(oBeam);
                                if (AngleMainAndFamily2 > Math.PI / 2)
                                {
                                    AngleMainAndFamily2 = Math.PI - AngleMainAndFamily2;
                                }
                                double BeamCuttingHalfWidth2 = oBeam.GetBeamBTransformed();
                                // Same offset for main beam 2, with its B halved inline instead of
                                // through a separate variable.
                                beamMainDistanceProjected2 = (oMainBeam2.GetBeamBTransformed() / 2 / Math.Sin(AngleMainAndFamily2)) + ((BeamCuttingHalfWidth2 / 2) / Core.Core.Tangent(AngleMainAndFamily2));

                                double distanceProjectionFamilyStart = 0d;
                                double distanceProjectionFamilyEnd = 0d;

                                // Decides which end of the framing beam sits on main beam 1: an
                                // endpoint within 0.001 of the main line receives the extension.
                                // If neither endpoint is that close, the beam is skipped, even
                                // though its line crossed the main line, for example a beam
                                // running past the girder.
                                if (Math.Abs(oMainBeamLine1.Project(CurveUtils.GetEndPoint(LineFamilia, 0)).Distance) < 0.001)
                                {
                                    distanceProjectionFamilyStart = beamMainDistanceProjected1;
                                }
                                else if (Math.Abs(oMainBeamLine1.Project(CurveUtils.GetEndPoint(LineFamilia, 1)).Distance) < 0.001)
                                {
                                    distanceProjectionFamilyEnd = beamMainDistanceProjected1;
                                }
                                else
                                {
                                    continue;
                                }


                                // Same test for main beam 2, run after main beam 1. If both main
                                // lines touch the same endpoint, main beam 2's value overwrites
                                // the first and the other end keeps 0.
                                if (Math.Abs(oMainBeamLine2.Project(CurveUtils.GetEndPoint(LineFamilia, 0)).Distance) < 0.001)
                                {
                                    distanceProjectionFamilyStart = beamMainDistanceProjected2;
                                }
                                else if (Math.Abs(oMainBeamLine2.Project(CurveUtils.GetEndPoint(LineFamilia, 1)).Distance) < 0.001)
                                {
                                    distanceProjectionFamilyEnd = beamMainDistanceProjected2;
                                }
                                else
                                {
                                    continue;
                                }

                                // Both ends are written each time; an end not matched above is set
                                // to 0, which replaces any extension it had.
                                oBeam.SetStartExtension(distanceProjectionFamilyStart);
                                oBeam.SetEndExtension(distanceProjectionFamilyEnd);

                                // Adds a cope against each main beam, then writes the coping
                                // distance in internal units to STRUCTURAL_COPING_DISTANCE when
                                // the framing beam has that parameter.
                                oBeam.AddCoping(oMainBeam1);
                                oBeam.AddCoping(oMainBeam2);


                                Parameter CopingParam = oBeam.GetParameter(BuiltInParameter.STRUCTURAL_COPING_DISTANCE);

                                if (CopingParam != null)
                                {
                                    CopingParam.Set(copingDistance);
                                }
                            }
                            else
                            {
                                CutFailureReason failureReasonMainA;
                                CutFailureReason failureReasonMainB;
                                // Cut mode: the main beams cut and the framing beam is cut. Cuts
                                // are added only when both main beams pass the check, so one
                                // failing check leaves the beam uncut by either. No extensions or
                                // coping distance are set on this path.
                                if (SolidSolidCutUtils.CanElementCutElement(oMainBeam1, oBeam, out failureReasonMainA) && SolidSolidCutUtils.CanElementCutElement(oMainBeam2, oBeam, out failureReasonMainB))
                                {
                                    SolidSolidCutUtils.AddCutBetweenSolids(_uiApp.ActiveUIDocument.Document, oBeam, oMainBeam1, GarveDex.ElementUtils.CutUtils.CutUtils.CUT_SPLIT_FACES);
                                    SolidSolidCutUtils.AddCutBetweenSolids(_uiApp.ActiveUIDocument.Document, oBeam, oMainBeam2, GarveDex.ElementUtils.CutUtils.CutUtils.CUT_SPLIT_FACES);
                                }
                            }
                        }
                    }

                }

            }
        }


        /// <summary>
        /// Runs the same search, extension, coping and cut steps as MakeCoping, but the collector
        /// and the cuts use oMainBeam1.Document, so it does not depend on _uiApp. It still needs an
        /// open transaction on that document.
        /// </summary>
        public static void MakeCopingEPP(FamilyInstance oMainBeam1, FamilyInstance oMainBeam2, double copingDistance, bool useCut = false)
        {


            if (!Core.Core.isBeam(oMainBeam1))
            {
                return;
            }

            if (!Core.Core.isBeam(oMainBeam2))
            {
                return;
            }

            LocationCurve oMainBeamLocation1 = oMainBeam1.Location as LocationCurve;
            Line oMainBeamLine1 = null;
            XYZ oMainBeamLineStart1 = null;
            XYZ oMainBeamLineEnd1 = null;


            LocationCurve oMainBeamLocation2 = oMainBeam2.Location as LocationCurve;
            Line oMainBeamLine2 = null;
            XYZ oMainBeamLineStart2 = null;
            XYZ oMainBeamLineEnd2 = null;


            if (oMainBeamLocation1.Curve is Line)
            {
                oMainBeamLine1 = oMainBeamLocation1.Curve as Line;
                oMainBeamLineStart1 = CurveUtils.GetEndPoint(oMainBeamLine1, 0);
                oMainBeamLineEnd1 = CurveUtils.GetEndPoint(oMainBeamLine1, 1);
            }




            if (oMainBeamLocation2.Curve is Line)
            {
                oMainBeamLine2 = oMainBeamLocation2.Curve as Line;
                oMainBeamLineStart2 = CurveUtils.GetEndPoint(oMainBeamLine2, 0);
                oMainBeamLineEnd2 = CurveUtils.GetEndPoint(oMainBeamLine2, 1);
            }

            // The document comes from the first main beam, so only framing in that document is
            // searched.
            FilteredElementCollector colFam = new FilteredElementCollector(oMainBeam1.Document);
            BoundingBoxXYZ bbmax = oMainBeam1.get_BoundingBox(null);
            BoundingBoxXYZ bbscope = oMainBeam2.get_BoundingBox(null);

            if (bbmax != null)
            {
                BoundingBoxIntersectsFilter BBfilter = new BoundingBoxIntersectsFilter(new Outline(bbmax.Min, bbmax.Max), 1.0);
                BoundingBoxIntersectsFilter BBfilter2 = new BoundingBoxIntersectsFilter(new Outline(bbscope.Min, bbscope.Max), 1.0);

                LogicalAndFilter combinedFilter = new LogicalAndFilter(BBfilter, BBfilter2);
                colFam = colFam.WherePasses(combinedFilter).OfCategory(BuiltInCategory.OST_StructuralFraming);

            }
            else
            {
                colFam = colFam.OfClass(typeof(FamilyInstance)).OfCategory(BuiltInCategory.OST_StructuralFraming);
            }

            foreach (FamilyInstance oBeam in colFam.ToElements())
            {
                if (Core.Core.isBeam(oBeam))
                {

                    LocationCurve oBeamLocation = oBeam.Location as LocationCurve;
                    Line LineFamilia = null;


                    if (oBeamLocation.Curve is Line)
                    {
                        LineFamilia = oBeamLocation.Curve as Line;


                        List<XYZ> resultsBeamMain1;
                        List<XYZ> resultsBeamMain2;

                        // As in MakeCoping, a beam must cross both main lines before any
                        // extension, cope or cut is applied.
                        if (IntersectionUtils.GetIntersections(oMainBeamLine1, LineFamilia, out resultsBeamMain1) == SetComparisonResult.Overlap && IntersectionUtils.GetIntersections(oMainBeamLine2, LineFamilia, out resultsBeamMain2) == SetComparisonResult.Overlap)
                        {
                            if (!useCut)
                            {
                                double beamMainHalfWidth1 = oMainBeam1.GetBeamBTransformed() / 2;
                                double beamMainDistanceProjected1 = 0;
                                double AngleMainAndFamily1 = oMainBeam1.Angle(oBeam);
                                if (AngleMainAndFamily1 > Math.PI / 2)
                                {
                                    AngleMainAndFamily1 = Math.PI - AngleMainAndFamily1;
                                }
                                double BeamCuttingHalfWidth1 = oBeam.GetBeamBTransformed();
                                // Offset from main beam 1's half width and the acute angle; for
                                // example a main B of 0.5 at 90° gives 0.25 plus the tangent term.
                                beamMainDistanceProjected1 = (beamMainHalfWidth1 / Math.Sin(AngleMainAndFamily1)) + ((BeamCuttingHalfWidth1 / 2) / Core.Core.Tangent(AngleMainAndFamily1));


                                double beamMainDistanceProjected2 = 0;
                                double AngleMainAndFamily2 = oMainBeam2.Angle(oBeam);
                                if (AngleMainAndFamily2 > Math.PI / 2)
                                {
                                    AngleMainAndFamily2 = Math.PI - AngleMainAndFamily2;
                                }
                                double BeamCuttingHalfWidth2 = oBeam.GetBeamBTransformed();
                                beamMainDistanceProjected2 = (oMainBeam2.GetBeamBTransformed() / 2 / Math.Sin(AngleMainAndFamily2)) + ((BeamCuttingHalfWidth2 / 2) / Core.Core.Tangent(AngleMainAndFamily2));

                                double distanceProjectionFamilyStart = 0d;
                                double distanceProjectionFamilyEnd = 0d;

                                if (Math.Abs(oMainBeamLine1.Project(CurveUtils.GetEndPoint(LineFamilia, 0)).Distance) < 0.001)
                                {
                                    distanceProjectionFamilyStart = beamMainDistanceProjected1;
                                }
                                else if (Math.Abs(oMainBeamLine1.Project(CurveUtils.GetEndPoint(LineFamilia, 1)).Distance) < 0.001)
                                {
                                    distanceProjectionFamilyEnd = beamMainDistanceProjected1;
                                }
                                else
                                {
                                    continue;
                                }


                                // Main beam 2 is tested second, so its offset wins when both main
                                // lines meet the same endpoint.
                                if (Math.Abs(oMainBeamLine2.Project(CurveUtils.GetEndPoint(LineFamilia, 0)).Distance) < 0.001)
                                {
                                    distanceProjectionFamilyStart = beamMainDistanceProjected2;
                                }
                                else if (Math.Abs(oMainBeamLine2.Project(CurveUtils.GetEndPoint(LineFamilia, 1)).Distance) < 0.001)
                                {
                                    distanceProjectionFamilyEnd = beamMainDistanceProjected2;
                                }
                                else
                                {
                                    continue;
                                }

                                // An end left unmatched is written as 0.
                                oBeam.SetStartExtension(distanceProjectionFamilyStart);
                                oBeam.SetEndExtension(distanceProjectionFamilyEnd);

                                oBeam.AddCoping(oMainBeam1);
                                oBeam.AddCoping(oMainBeam2);


                                // The parameter is set only when present; the value is the
                                // internal-unit distance passed in.
                                Parameter CopingParam = oBeam.GetParameter(BuiltInParameter.STRUCTURAL_COPING_DISTANCE);

                                if (CopingParam != null)
                                {
                                    CopingParam.Set(copingDistance);
                                }
                            }
                            else
                            {
                                CutFailureReason failureReasonMainA;
                                CutFailureReason failureReasonMainB;
                                // Both main beams must be able to cut the framing beam before
                                // either cut is added in the beam's own document.
                                if (SolidSolidCutUtils.CanElementCutElement(oMainBeam1, oBeam, out failureReasonMainA) && SolidSolidCutUtils.CanElementCutElement(oMainBeam2, oBeam, out failureReasonMainB))
                                {
                                    SolidSolidCutUtils.AddCutBetweenSolids(oMainBeam1.Document, oBeam, oMainBeam1, GarveDex.ElementUtils.CutUtils.CutUtils.CUT_SPLIT_FACES);
                                    SolidSolidCutUtils.AddCutBetweenSolids(oMainBeam1.Document, oBeam, oMainBeam2, GarveDex.ElementUtils.CutUtils.CutUtils.CUT_SPLIT_FACES);
                                }
                            }
                        }
                    }

                }

            }
        }

    }
}
