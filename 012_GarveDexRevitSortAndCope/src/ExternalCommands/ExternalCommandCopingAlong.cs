/*
 * Runs the "cope along" command on a structural framing beam: every framing member whose line ends
 * on that beam is extended and coped to it, or cut by it. CopingAlong is the entry point. It
 * checks that exactly one framing family instance is selected, starts a transaction, and asks for
 * a coping distance through a dialog. It then passes the value in internal units to MakeCoping and
 * commits. MakeCoping and MakeCopingEPP run the same search and coping loop; the first takes its
 * document from the shared static _uiApp and the second from a parameter. UnCope uses the same
 * search and removes the copings that point at the main beam.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Ac.Mui;
using GarveDex.ElementUtils;
using GarveDex.ElementUtils.CutUtils;
using GarveDex.Geometry;
using GarveDex.Revit.Extentions.Utilities;
using GarveDex.Revit.SortAndCope.Core;
using GarveDex.Revit.SortAndCope.Forms;
using GarveDex.Revit.SortAndCope.Utilities;
using GarveDex.Revit.UnitUtilities;
using GarveDex.Utilities.Extensions;

namespace GarveDex.Revit.SortAndCope.ExternalCommands
{
    public class ExternalCommandCopingAlong
    {
        /// <summary>
        /// Shared static state: CopingAlong assigns it before calling MakeCoping, and MakeCoping
        /// reads the active document from it, so a direct MakeCoping call needs this field set
        /// first.
        /// </summary>
        public static Autodesk.Revit.UI.UIApplication _uiApp;
        /// <summary>
        /// Returns Succeeded on success, on a cancelled dialog and on a rejected selection, and
        /// returns Failed only when an exception reaches the catch below. A null uiApp returns
        /// Succeeded without doing anything.
        /// </summary>
        public static Autodesk.Revit.UI.Result CopingAlong(Autodesk.Revit.UI.UIApplication uiApp, bool UseCut = false)
        {
            var m_result = Autodesk.Revit.UI.Result.Succeeded;
            if (uiApp != null)
            {
                // The transaction is created before any checks, so the finally block can dispose
                // it on every path, including the early returns where it was never started.
                Transaction trans = new Transaction(uiApp.ActiveUIDocument.Document, Localization.GetString("commandCopeAlong"));
                try
                {
                   UseCut = false;
                    _uiApp = uiApp;
                    var parameters = new Dictionary<string, object>();
                    var selected = new List<FamilyInstance>();
                    // Only FamilyInstance elements are kept from the selection, so a selection of
                    // one beam plus any number of non-instance elements still counts as a single
                    // selection.
                    foreach (Element item in GarveDex.ElementUtils.SelectionUtils.GetSelectionElements(_uiApp.ActiveUIDocument))
                    {
                        if (item is FamilyInstance)
                            selected.Add(item as FamilyInstance);
                    }
                    if (selected.Count == 1)
                    {
                        // The category id is widened with IntOrLong and compared as a long, so the
                        // check works whether the id is stored as int or long.
                        if (selected[0].Category.Id.IntOrLong() == (long)BuiltInCategory.OST_StructuralFraming)
                        {
                            // The transaction is started before the dialog opens, which is why the
                            // cancel path below has to roll it back.
                            trans.Start();
                            if (!UseCut)
                            {
                                // The last saved distance is read with "0" as its default, and
                                // Document_Length_DUT_FromApi converts it for the form. The value
                                // is saved below after ToApi conversion, so the stored figure is
                                // in internal units and is converted on each load.
                                parameters["CopingDistanceTo"] = UnitsFromApiConversionExtensionMethods.Document_Length_DUT_FromApi(Convert.ToDouble(RegistryConfig.LoadLastValue(SortAndCope.Properties.Resources.SoftwareName, "SetDefaultCopingDistanceTo", "0")), uiApp.ActiveUIDocument.Document);
                                // The form receives the dictionary by ref, but its result is read
                                // back from m_params afterwards, so the form's own copy is the one
                                // used.
                                SortAndCope.Forms.GetCopingDistanceForm getCopingDistanceForm = new SortAndCope.Forms.GetCopingDistanceForm(uiApp.ActiveUIDocument.Document, ref parameters);
                                var dialogResult = getCopingDistanceForm.ShowDialog();
                                parameters = getCopingDistanceForm.m_params;
                                getCopingDistanceForm.Dispose();
                                // On cancel the started transaction is rolled back and the method
                                // returns Succeeded, so the model is left unchanged.
                                if (dialogResult != DialogResult.OK)
                                {
                                    if (trans != null)
                                    {
                                        if (trans.GetStatus() == TransactionStatus.Started)
                                            trans.RollBack();
                                    }
                                    return m_result;
                                }

                                // The entered distance is turned back into internal API units
                                // before it is saved and before it reaches MakeCoping, which
                                // writes it straight into the coping distance parameter.
                                parameters["CopingDistanceTo"] = UnitsToApiConversionExtensionMethods.Document_Length_DUT_ToApi(Convert.ToDouble(parameters["CopingDistanceTo"]), uiApp.ActiveUIDocument.Document);
                                RegistryConfig.SaveLastValue(SortAndCope.Properties.Resources.SoftwareName, "SetDefaultCopingDistanceTo", Convert.ToString(parameters["CopingDistanceTo"]));
                                MakeCoping(selected[0], (double)parameters["CopingDistanceTo"]);
                            }
                            else
                            {
                                // Passes a zero distance because the cut path in MakeCoping never
                                // reads copingDistance.
                                MakeCoping(selected[0], 0, true);
                            }
                            // Commits only after MakeCoping has processed every nearby member, so
                            // all extensions and copings land as one undoable step.
                            trans.Commit();
                        }
                        else
                        {
                            // A single selected instance that is not structural framing only shows
                            // a message. The transaction was never started, so there is nothing to
                            // roll back.
                            UtilitiesSortCope.ShowMessage("message011", Core.Core.FormProgressTitle);
                            return m_result;
                        }
                    }
                    else
                    {
                        // Reached when zero instances or more than one instance are selected.
                        UtilitiesSortCope.ShowMessage("message008", Core.Core.FormProgressTitle);
                        return m_result;
                    }
                }
                catch
                {
                    // Any exception during the dialog or the coping loop marks the command Failed
                    // and undoes all changes made so far in the transaction.
                    m_result = Autodesk.Revit.UI.Result.Failed;
                    if (trans != null)
                    {
                        if (trans.GetStatus() == TransactionStatus.Started)
                            trans.RollBack();
                    }
                }
                finally
                {
                    trans.Dispose();
                }
            }
            return m_result;
        }
        /// <summary>
        /// Changes the model, so the caller must already have a started transaction, as CopingAlong
        /// does. The document comes from _uiApp.
        /// </summary>
        public static void MakeCoping(FamilyInstance oMainBeam, double copingDistance, bool useCut = false)
        {
            if (!SortAndCope.Core.Core.isBeam(oMainBeam))
                return;
            LocationCurve oCurve = oMainBeam.Location as LocationCurve;
            Line lMainBeam = null;
            // Half of the main beam's transformed B dimension is passed to CalculateDelta as the
            // offset used to size each joist's extension.
            double width = BeamUtils.GetBeamBTransformed(oMainBeam) / 2;
            if (oCurve.Curve is Line)
            {
                lMainBeam = oCurve.Curve as Line;
                XYZ p0 = CurveUtils.GetEndPoint(lMainBeam, 0);
                XYZ p1 = CurveUtils.GetEndPoint(lMainBeam, 1);
            }
            // Candidates are limited to structural framing whose bounding box meets the main
            // beam's box. If the beam has no model bounding box, every structural framing instance
            // in the document is scanned instead.
            FilteredElementCollector oColl = new FilteredElementCollector(_uiApp.ActiveUIDocument.Document);
            var box = oMainBeam.get_BoundingBox(null);
            if (box != null)
            {
                // The tolerance of 1.0 internal length units widens the test, so framing that
                // stops just short of the beam's box is still collected.
                BoundingBoxIntersectsFilter boxFilter = new BoundingBoxIntersectsFilter(new Outline(box.Min, box.Max), 1.0);
                oColl = oColl.WherePasses(boxFilter);
                oColl = oColl.OfCategory(BuiltInCategory.OST_StructuralFraming);
            }
            else
            {
                oColl = oColl.OfClass(typeof(FamilyInstance)).OfCategory(BuiltInCategory.OST_StructuralFraming);
            }

            foreach (FamilyInstance joist in oColl.ToElements())
            {
                try
                {
                    // Non-beam framing is skipped, and only members whose location is a straight
                    // line are tested against the main beam line.
                    if (!SortAndCope.Core.Core.isBeam(joist))
                        continue;
                    if (joist.Location is LocationCurve)
                    {
                        LocationCurve jCurve = joist.Location as LocationCurve;
                        if (jCurve.Curve is Line)
                        {
                            Line lJoist = jCurve.Curve as Line;
                            List<XYZ> intOuput;
                            var res = IntersectionUtils.GetIntersections(lMainBeam, lJoist, out intOuput);
                            // Only an Overlap result from GetIntersections lets a member through.
                            // Other results, such as disjoint lines, leave the member untouched.
                            if (res == SetComparisonResult.Overlap)
                            {
                                if (!useCut)
                                {
                                    var delta = SortAndCope.Core.Core.CalculateDelta(lMainBeam, lJoist, width, joist);
                                    var projCurveOut = lMainBeam.Project(CurveUtils.GetEndPoint(lJoist, 0));
                                    var projCurveOut1 = lMainBeam.Project(CurveUtils.GetEndPoint(lJoist, 1));
                                    // An end counts as resting on the main beam when its
                                    // projection onto the beam line is under 0.001 internal units
                                    // away. For example, a joist from (0,0,0) to (10,0,0) against
                                    // a beam along x = 10 has its end 1 project at distance 0, so
                                    // its end extension is set.
                                    if (Math.Abs(projCurveOut.Distance) < 0.001)
                                    {
                                        // The start end is tested first, so a joist with both ends
                                        // within tolerance gets only a start extension.
                                        SortCopeUtilities.SetStartExtension(joist, delta);
                                    }
                                    else if (Math.Abs(projCurveOut1.Distance) < 0.001)
                                    {
                                        SortCopeUtilities.SetEndExtension(joist, delta);
                                    }
                                    else
                                        continue;
                                    // The coping is added after the extension is set, and the
                                    // distance parameter is written only if the joist exposes it.
                                    // copingDistance is assumed to be in internal units already.
                                    joist.AddCoping(oMainBeam);
                                    Parameter prm1 = ParameterUtilsAc.GetParameter(joist, BuiltInParameter.STRUCTURAL_COPING_DISTANCE);
                                    if (prm1 != null)
                                    {
                                        prm1.Set(copingDistance);
                                    }
                                }
                                else
                                {
                                    Autodesk.Revit.DB.CutFailureReason reason = Autodesk.Revit.DB.CutFailureReason.None;
                                    // The main beam is the cutting element and the joist is the
                                    // one cut. When cutting is not allowed, the joist is skipped
                                    // and reason is not examined.
                                    var canCut = SolidSolidCutUtils.CanElementCutElement(oMainBeam, joist, out reason);
                                    if (canCut)
                                    {
                                        SolidSolidCutUtils.AddCutBetweenSolids(_uiApp.ActiveUIDocument.Document, joist, oMainBeam, CutUtils.CUT_SPLIT_FACES);
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    throw;
                }
            }
        }
        /// <summary>
        /// Same search, extension and coping as MakeCoping, but it writes to the doc passed in, so
        /// it does not depend on _uiApp. It still needs an open transaction on that document.
        /// </summary>
        public static void MakeCopingEPP(Document doc, FamilyInstance oMainBeam, double copingDistance, bool useCut = false)
        {
            if (!SortAndCope.Core.Core.isBeam(oMainBeam))
                return;
            LocationCurve oCurve = oMainBeam.Location as LocationCurve;
            Line lMainBeam = null;
            double width = BeamUtils.GetBeamBTransformed(oMainBeam) / 2;
            if (oCurve.Curve is Line)
            {
                lMainBeam = oCurve.Curve as Line;
                XYZ p0 = CurveUtils.GetEndPoint(lMainBeam, 0);
                XYZ p1 = CurveUtils.GetEndPoint(lMainBeam, 1);
            }
            FilteredElementCollector oColl = new FilteredElementCollector(doc);
            var box = oMainBeam.get_BoundingBox(null);
            if (box != null)
            {
                // Same bounding-box candidate filter as in MakeCoping, with the same fallback to
                // all structural framing when the beam has no bounding box.
                BoundingBoxIntersectsFilter boxFilter = new BoundingBoxIntersectsFilter(new Outline(box.Min, box.Max), 1.0);
                oColl = oColl.WherePasses(boxFilter);
                oColl = oColl.OfCategory(BuiltInCategory.OST_StructuralFraming);
            }
            else
            {
                oColl = oColl.OfClass(typeof(FamilyInstance)).OfCategory(BuiltInCategory.OST_StructuralFraming);
            }

            foreach (FamilyInstance joist in oColl.ToElements())
            {
                try
                {
                    if (!SortAndCope.Core.Core.isBeam(joist))
                        continue;
                    if (joist.Location is LocationCurve)
                    {
                        LocationCurve jCurve = joist.Location as LocationCurve;
                        if (jCurve.Curve is Line)
                        {
                            Line lJoist = jCurve.Curve as Line;
                            List<XYZ> intOuput;
                            var res = IntersectionUtils.GetIntersections(lMainBeam, lJoist, out intOuput);
                            if (res == SetComparisonResult.Overlap)
                            {
                                if (!useCut)
                                {
                                    // The extension is chosen the same way as in MakeCoping: start
                                    // end first, then end end, and members with neither end on the
                                    // beam line are skipped.
                                    var delta = SortAndCope.Core.Core.CalculateDelta(lMainBeam, lJoist, width, joist);
                                    var projCurveOut = lMainBeam.Project(CurveUtils.GetEndPoint(lJoist, 0));
                                    var projCurveOut1 = lMainBeam.Project(CurveUtils.GetEndPoint(lJoist, 1));
                                    if (Math.Abs(projCurveOut.Distance) < 0.001)
                                    {
                                        SortCopeUtilities.SetStartExtension(joist, delta);
                                    }
                                    else if (Math.Abs(projCurveOut1.Distance) < 0.001)
                                    {
                                        SortCopeUtilities.SetEndExtension(joist, delta);
                                    }
                                    else
                                        continue;
                                    joist.AddCoping(oMainBeam);
                                    Parameter prm1 = ParameterUtilsAc.GetParameter(joist, BuiltInParameter.STRUCTURAL_COPING_DISTANCE);
                                    if (prm1 != null)
                                    {
                                        prm1.Set(copingDistance);
                                    }
                                }
                                else
                                {
                                    Autodesk.Revit.DB.CutFailureReason reason = Autodesk.Revit.DB.CutFailureReason.None;
                                    // Only the main beam cutting the joist is tried, with the same
                                    // CUT_SPLIT_FACES setting as in MakeCoping.
                                    var canCut = SolidSolidCutUtils.CanElementCutElement(oMainBeam, joist, out reason);
                                    if (canCut)
                                    {
                                        SolidSolidCutUtils.AddCutBetweenSolids(doc, joist, oMainBeam, CutUtils.CUT_SPLIT_FACES);
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    throw;
                }
            }
        }
        /// <summary>
        /// Finds joists the same way as MakeCoping and removes only their copings to oMainBeam, so
        /// copings to other beams stay. It needs an open transaction on doc.
        /// </summary>
        public static void UnCope(Document doc, FamilyInstance oMainBeam, double copingDistance, bool useCut = false)
        {
            if (!SortAndCope.Core.Core.isBeam(oMainBeam))
                return;
            LocationCurve oCurve = oMainBeam.Location as LocationCurve;
            Line lMainBeam = null;
            double width = BeamUtils.GetBeamBTransformed(oMainBeam) / 2;
            if (oCurve.Curve is Line)
            {
                lMainBeam = oCurve.Curve as Line;
                XYZ p0 = CurveUtils.GetEndPoint(lMainBeam, 0);
                XYZ p1 = CurveUtils.GetEndPoint(lMainBeam, 1);
            }
            FilteredElementCollector oColl = new FilteredElementCollector(doc);
            var box = oMainBeam.get_BoundingBox(null);
            if (box != null)
            {
                BoundingBoxIntersectsFilter boxFilter = new BoundingBoxIntersectsFilter(new Outline(box.Min, box.Max), 1.0);
                oColl = oColl.WherePasses(boxFilter);
                oColl = oColl.OfCategory(BuiltInCategory.OST_StructuralFraming);
            }
            else
            {
                oColl = oColl.OfClass(typeof(FamilyInstance)).OfCategory(BuiltInCategory.OST_StructuralFraming);
            }

            foreach (FamilyInstance joist in oColl.ToElements())
            {
                // Any exception for one joist is caught and ignored, and the loop goes on to the
                // next candidate, so a partial removal is possible.
                try
                {
                    if (!SortAndCope.Core.Core.isBeam(joist))
                        continue;
                    if (joist.Location is LocationCurve)
                    {
                        LocationCurve jCurve = joist.Location as LocationCurve;
                        if (jCurve.Curve is Line)
                        {
                            Line lJoist = jCurve.Curve as Line;
                            List<XYZ> intOuput;
                            var res = IntersectionUtils.GetIntersections(lMainBeam, lJoist, out intOuput);
                            if (res == SetComparisonResult.Overlap)
                            {

                                var delta = SortAndCope.Core.Core.CalculateDelta(lMainBeam, lJoist, width, joist);
                                var projCurveOut = lMainBeam.Project(CurveUtils.GetEndPoint(lJoist, 0));
                                var projCurveOut1 = lMainBeam.Project(CurveUtils.GetEndPoint(lJoist, 1));
                                // Copings are removed only from joists with an end on the main
                                // beam line, using the same 0.001 tolerance as the coping methods.
                                if (Math.Abs(projCurveOut.Distance) < 0.001 || Math.Abs(projCurveOut1.Distance) < 0.001)
                                {
                                    var copings = ElementInfoUtils.GetCopings(joist);
                                    if (copings != null)
                                    {
                                        foreach (FamilyInstance item in copings)
                                        {
                                            // Copings are matched by element id, so only the
                                            // coping that links the joist to this main beam is
                                            // removed.
                                            if (item.Id == oMainBeam.Id)
                                                joist.RemoveCoping(item);
                                        }
                                    }
                                }
                                else
                                    continue;
                            }
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
        }
    }
}
