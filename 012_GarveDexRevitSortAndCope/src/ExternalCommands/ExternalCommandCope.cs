/*
 * Copes one picked beam against another, then sets its coping distance to a value the user enters.
 * CopeSelected repeats a pair of element picks until both elements are beams. It asks for the
 * distance through GetCopingDistanceForm, remembered in the registry in API units, and calls
 * MakeCoping4Selected. That method first extends the end of the first beam lying on the second
 * beam's axis, then adds the coping in a separate transaction. Beams coped successfully go into
 * the static CopedBeams list, which CopeSelected then walks to write the entered distance.
 * CopeSelected also stores the UIApplication in the static _uiApp read by GetAllBeams, so
 * GetAllBeams needs a prior CopeSelected call.
 */
using GarveDex.ElementUtils;
using GarveDex.Revit.Extentions.Utilities;
using GarveDex.Revit.SortAndCope.Core;
using GarveDex.Revit.SortAndCope.Forms;
using GarveDex.Revit.SortAndCope.Properties;
using GarveDex.Revit.SortAndCope.Utilities;
using GarveDex.Revit.UnitUtilities;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using static GarveDex.Geometry.CurveUtils;
using static GarveDex.Geometry.IntersectionUtils;
using static GarveDex.ElementUtils.ParameterUtilsAc;

namespace GarveDex.Revit.SortAndCope.ExternalCommands
{
    public class ExternalCommandCope
    {
        /// <summary>
        /// Reset at the start of each CopeSelected; MakeCoping4Selected adds a beam only after its
        /// coping transaction commits.
        /// </summary>
        public static List<FamilyInstance> CopedBeams = new List<FamilyInstance>();

        /// <summary>
        /// Set by CopeSelected and must be set before GetAllBeams is called.
        /// </summary>
        public static UIApplication _uiApp;
        
        public static Result CopeSelected(UIApplication uiApp)
        {
            CopedBeams = new List<FamilyInstance>();
            
            var doc = uiApp.ActiveUIDocument.Document;

            var uiDoc = new UIDocument(doc);

            var application = doc.Application;

            var creatorApp = application.Create;
            
            var result = Result.Succeeded;

            _uiApp = uiApp;

            Reference refBeamTo;
            FamilyInstance beamTo;
            Reference refBeamWith;
            FamilyInstance beamWith;
            Dictionary<string, object> savedUserSettings;

            // The first pick is the beam to cope, the second the beam it is coped against.
            // Cancelling either pick ends the command as Cancelled. Other pick or lookup failures
            // leave null, which leads to the message and a fresh pair of picks.
            while (true)
            {
                refBeamTo = null;
                try
                {
                    refBeamTo = uiDoc.Selection.PickObject(ObjectType.Element);
                }
                catch (Autodesk.Revit.Exceptions.OperationCanceledException)
                {
                    return Result.Cancelled;
                }
                catch { }

                beamTo = null;
                try
                {
                    beamTo = doc.GetElement(refBeamTo) as FamilyInstance;
                }
                catch { }

                refBeamWith = null;
                try
                {
                    refBeamWith = uiDoc.Selection.PickObject(ObjectType.Element);
                }
                catch (Autodesk.Revit.Exceptions.OperationCanceledException)
                {
                    return Result.Cancelled;
                }
                catch { }

                beamWith = null;
                try
                {
                    beamWith = doc.GetElement(refBeamWith) as FamilyInstance;
                }
                catch { }

                savedUserSettings = new Dictionary<string, object>();

                if (beamTo == null || beamWith == null)
                {
                    UtilitiesSortCope.ShowMessage("message012", Core.Core.FormProgressTitle);
                    continue;
                }

                // Both elements must pass Core.Core.isBeam; otherwise the same message is shown
                // and both picks are repeated.
                if (Core.Core.isBeam(beamTo) && Core.Core.isBeam(beamWith))
                    break;
                else
                {
                    UtilitiesSortCope.ShowMessage("message012", Core.Core.FormProgressTitle);
                    continue;
                }
            }
            
            // Only the 'to' distance is asked for here; it is stored in API units and shown in
            // document units.
            savedUserSettings["CopingDistanceTo"] = Convert.ToDouble(RegistryConfig.LoadLastValue(Resources.SoftwareName, "SetDefaultCopingDistanceTo", 0.ToString())).Document_Length_DUT_FromApi(uiApp.ActiveUIDocument.Document);
            
            GetCopingDistanceForm copingForm = new GetCopingDistanceForm(uiApp.ActiveUIDocument.Document, ref savedUserSettings);
        
            var dialogResult = copingForm.ShowDialog();

            savedUserSettings = copingForm.m_params;
            copingForm.Dispose();

            // Cancelling the dialog ends the command as succeeded with nothing changed.
            if (dialogResult != DialogResult.OK)
                return result;

            savedUserSettings["CopingDistanceTo"] = Convert.ToDouble(savedUserSettings["CopingDistanceTo"]).Document_Length_DUT_ToApi(uiApp.ActiveUIDocument.Document);

            RegistryConfig.SaveLastValue(Resources.SoftwareName, "SetDefaultCopingDistanceTo", Convert.ToString(savedUserSettings["CopingDistanceTo"]));
                        
            // MakeCoping4Selected adds beamTo to CopedBeams only when the coping transaction
            // committed, so an empty list means the coping failed.
            MakeCoping4Selected(beamTo, beamWith, (double)savedUserSettings["CopingDistanceTo"], uiApp.ActiveUIDocument.Document);

            if (CopedBeams.Count == 0)
                return Result.Failed;

            if(CopedBeams.Count>0)
            {
                // Each coped beam gets its own transaction that overwrites the coping distance set
                // during coping with the entered value, found by the parameter name 'Coping
                // Distance'.
                for (int i = 0; i < CopedBeams.Count; i++)
                {
                    var transaction = new Transaction(uiApp.ActiveUIDocument.Document);

                    transaction.Start("changing distance");

                    var distance = CopedBeams[i].GetParameter("Coping Distance");

                    if (distance != null)
                    {
                        distance.Set((double)savedUserSettings["CopingDistanceTo"]);
                    }

                    transaction.Commit();
                }
            }            

            return result;
        }

        /// <summary>
        /// Works in two transactions: the first extends beamTo so it reaches beamWith, the second
        /// adds the coping. A failure in the first is rolled back and ignored, so coping is still
        /// tried. A failure in the second is rolled back and the beam is not added to CopedBeams.
        /// </summary>
        public static void MakeCoping4Selected(FamilyInstance beamTo, FamilyInstance beamWith, double copingDistance, Document doc)
        {
            var locBeamTo = beamTo.Location as LocationCurve;

            Line lineBeamTo = null;

            if (locBeamTo.Curve is Line)
            {
                lineBeamTo = locBeamTo.Curve as Line;

                var p1BeamTo = GetEndPoint(lineBeamTo, 0);

                var p2BeamTo = GetEndPoint(lineBeamTo, 1);
            }

            var sc = new Transaction(doc);

            try
            {
                var locBeamWith = beamWith.Location as LocationCurve;

                if (locBeamWith.Curve is Line)
                {
                    var lineBeamWith = locBeamWith.Curve as Line;
                    // The extension is computed only when both location curves are lines and the
                    // intersection helper reports Overlap for them.
                    var sameBeamWith = GetIntersections(lineBeamWith, lineBeamTo, out var _);
                    if (sameBeamWith == SetComparisonResult.Overlap)
                    {
                        // Width of beamWith's type, read from parameter b or bf; without it no
                        // extension is applied.
                        var widthBeamWith = beamWith.Symbol.GetValue("b","bf");
                        if (widthBeamWith != null)
                        {
                            var halfWidthBeamWith = (double)widthBeamWith / 2;

                            var correctDistance = 0d;

                            var beamsAngle = beamWith.Angle(beamTo);

                            // Angles within 0.001 rad of a right angle use half of beamWith's
                            // width alone. Otherwise an obtuse angle is folded into its acute
                            // supplement, so 120° becomes 60°.
                            if (Math.Abs(beamsAngle - Math.PI / 2) > 0.001)
                            {          
                                
                                if (beamsAngle > Math.PI / 2)
                                    beamsAngle = Math.PI - beamsAngle;

                                // For a skew angle a, the extension is halfWidthBeamWith / sin(a)
                                // plus half of beamTo's width divided by Core.Core.Tangent(a).
                                // Example: at a = 30° with beamWith 1.0 wide, the first term is
                                // 0.5 / 0.5 = 1.0.
                                correctDistance = halfWidthBeamWith / Math.Sin(beamsAngle) + (double)beamTo.Symbol.GetValue("b", "bf") / 2 / Core.Core.Tangent(beamsAngle);
                            }
                            else
                                correctDistance = halfWidthBeamWith;

                            sc.Start("Adding Coping");

                            // The end of beamTo lying on beamWith's line, within 0.001, is the one
                            // extended. If neither end lies on it, no extension is set and the
                            // transaction is committed without changes.
                            if (Math.Abs(lineBeamWith.Project(GetEndPoint(lineBeamTo, 0)).Distance) < 0.001)
                                beamTo.SetStartExtension(correctDistance);
                            else if (Math.Abs(lineBeamWith.Project(GetEndPoint(lineBeamTo, 1)).Distance) < 0.001)
                                beamTo.SetEndExtension(correctDistance);

                            sc.Commit();
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                if (sc.GetStatus() == TransactionStatus.Started)
                    sc.RollBack();
            }

            try
            {
                sc = new Transaction(doc);

                sc.Start("Adding Coping");

                // The coping distance is then set to 0.1 in API units; CopeSelected later replaces
                // it with the entered value.
                beamTo.AddCoping(beamWith);

                var copingDistanceParameter = beamTo.GetParameter(BuiltInParameter.STRUCTURAL_COPING_DISTANCE);

                if (copingDistanceParameter != null)
                {
                    copingDistanceParameter.Set(0.1);
                }

                sc.Commit();

                CopedBeams.Add(beamTo);
            }
            catch
            {
                if (sc.HasStarted())
                    sc.RollBack();
            }          
        }

        /// <summary>
        /// Returns every structural framing family instance in the document of the stored _uiApp;
        /// the cast holds because the collector keeps only FamilyInstance elements.
        /// </summary>
        public static List<FamilyInstance> GetAllBeams()
        {
            var allBeamOrTruss = new List<FamilyInstance>();

            foreach (var fam in new FilteredElementCollector(_uiApp.ActiveUIDocument.Document)
                .OfClass(typeof(FamilyInstance))
                .OfCategory(BuiltInCategory.OST_StructuralFraming)
                .ToElements())
            {
                allBeamOrTruss.Add((FamilyInstance)fam);
            }

            return allBeamOrTruss;
        }
    }
}
