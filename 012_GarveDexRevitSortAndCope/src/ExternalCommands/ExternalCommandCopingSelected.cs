using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Ac.Mui;
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using GarveDex.Revit.Extentions.Utilities;
using GarveDex.Revit.SortAndCope.Core;
using GarveDex.Revit.SortAndCope.Forms;
using Button = System.Windows.Forms.Button;
using TextBox = System.Windows.Forms.TextBox;
using GarveDex.Geometry;
using GarveDex.ElementUtils;
using GarveDex.Utilities.Extensions;
using Autodesk.Revit.ApplicationServices;
using GarveDex.ElementUtils.CutUtils;
using GarveDex.Revit.SortAndCope.Utilities;
using GarveDex.Revit.UnitUtilities;

namespace GarveDex.Revit.SortAndCope.ExternalCommands
{
    public class ExternalCommandCopingSelected
    {
        public static UIApplication _uiApp;

        public static List<FamilyInstance> CopedBeams = new List<FamilyInstance>();

        /// <summary>
        ///     Method to make coping between members using intersection.
        ///     First select some beams(or other types) then it select the others to make the cop.
        /// </summary>
        /// <param name="uiApp">Application Class</param>
        /// <param name="UseCut">Verifier to indicate if we are using cut or extension in the work.</param>
        /// <returns>Result</returns>
        public static Result CopingSelected(UIApplication uiApp, bool UseCut = false)
        {
            var rs = Result.Succeeded;

            if (uiApp != null)
            {
                Transaction t = new Transaction(uiApp.ActiveUIDocument.Document, Localization.GetString("commandCopingSelected"));
                try
                {
                    UseCut = false;
                    _uiApp = uiApp;

                    Dictionary<string, object> _params = new Dictionary<string, object>();

                    List<FamilyInstance> source = new List<FamilyInstance>();

                    //Selecting first beams (framing elements)
                    foreach (Element item in uiApp.ActiveUIDocument.GetSelectionElements())
                    {
                        if (item is FamilyInstance && item.Category.Id.IntOrLong() == (int)BuiltInCategory.OST_StructuralFraming)
                        {
                            source.Add(item as FamilyInstance);
                        }
                    }

                    if (source.Count > 0)
                    {
                        if (UseCut == false)
                        {
                            _params["CopingDistanceTo"] = Convert.ToDouble(RegistryConfig.LoadLastValue(Properties.Resources.SoftwareName, "SetDefaultCopingDistanceTo", "0")).Document_Length_DUT_FromApi(uiApp.ActiveUIDocument.Document);

                            GetCopingDistanceForm form = new GetCopingDistanceForm(uiApp.ActiveUIDocument.Document, ref _params);
                            var dialogResult = form.ShowDialog();
                            _params = form.m_params;
                            form.Dispose();
                            if (dialogResult != DialogResult.OK)
                            {
                                return rs;
                            }
                            _params["CopingDistanceTo"] = Convert.ToDouble(_params["CopingDistanceTo"]).Document_Length_DUT_ToApi(uiApp.ActiveUIDocument.Document);
                            RegistryConfig.SaveLastValue(Properties.Resources.SoftwareName, "SetDefaultCopingDistanceTo", Convert.ToString(_params["CopingDistanceTo"]));
                        }

                        List<FamilyInstance> allBeams = GetAllBeams();
                        t.Start();
                        foreach (FamilyInstance beam in source)
                        {
                            if (UseCut == false)
                            {
                                MakeCoping4SelectedAutomatic(beam, Convert.ToDouble(_params["CopingDistanceTo"]), ref allBeams);
                            }
                            else
                            {
                                MakeCoping4SelectedAutomatic(beam, 0, ref allBeams, UseCut);
                            }
                        }
                        t.Commit();
                    }
                    else
                    {
                        UtilitiesSortCope.ShowMessage("message005", Core.Core.FormProgressTitle);
                        return Result.Succeeded;
                    }
                }
                catch (Exception ex)
                {
                    if (t != null && t.GetStatus() == TransactionStatus.Started)
                    {
                        t.RollBack();
                    }
                    TaskDialog.Show(Localization.GetString("commandCopingSelected"), ex.Message);
                    return Result.Failed;
                }
                finally
                {
                    t.Dispose();
                }
            }
            return Result.Succeeded;
        }

        /// <summary>
        /// Old Method to make coping between members using intersection and with user defined length extension.
        /// First select some beams(or other types) then it select the others to make the cop.
        /// </summary>
        /// <param name="oBeam">Beam to make the cop</param>
        /// <param name="copingDistance">Distance to show in the element parameters.</param>
        /// <param name="lstBeams">List of beams to test.</param>
        /// <param name="doc">Document where we are working</param>
        public static void MakeCoping4Selected(FamilyInstance oBeam, double copingDistance, ref List<FamilyInstance> lstBeams, Document doc)
        {
            if (!Core.Core.isBeam(oBeam))
                return;

            var lc = oBeam.Location as LocationCurve;
            Line line1 = null;

            if (lc.Curve is Line)
            {
                line1 = lc.Curve as Line;

                line1.GetEndPoint(0);
                line1.GetEndPoint(1);
            }

            foreach (var element in lstBeams)
            {
                try
                {
                    if (!Core.Core.isBeam(element))
                        continue;

                    var lc1 = element.Location as LocationCurve;

                    if (lc1.Curve is Line)
                    {
                        var line2 = lc1.Curve as Line;

                        List<XYZ> result;
                        var intersectResult = IntersectionUtils.GetIntersections(line2, line1, out result);

                        if (intersectResult == SetComparisonResult.Overlap)
                        {
                            object b = oBeam.Symbol.GetValue("b", "bf");
                            if (b != null)
                            {
                                var halfBeamWidth = (double)b / 2;
                                double extension = 0;
                                var angle = element.Angle(oBeam);

                                // caso a angulagem não seja 90 graus, tem de se aumentar o valor de distanceTo a colocar nos parametros
                                if (Math.Abs(angle - (Math.PI / 2)) > 0.001)
                                {
                                    if (angle > Math.PI / 2)
                                    {
                                        angle = Math.PI - angle;
                                    }

                                    extension = (halfBeamWidth / Math.Sin(angle)) + ((double)oBeam.Symbol.GetValue("b", "bf") / 2 / Core.Core.Tangent(angle));
                                }
                                else
                                {
                                    // caso seja 90 ha um acrascimo praticamente nas cotas do topo da viga
                                    extension = halfBeamWidth;
                                }

                                // aplicar os novos valores;
                                if (Math.Abs(line2.Project(line1.GetEndPoint(0)).Distance) < 0.001)
                                    SortCopeUtilities.SetStartExtension(oBeam, extension);
                                else if (Math.Abs(line2.Project(line1.GetEndPoint(1)).Distance) < 0.001)
                                    SortCopeUtilities.SetEndExtension(oBeam, extension);
                                else
                                    continue;
                            }

                            using (Transaction tx = new Transaction(doc))
                            {
                                tx.Start("Adding Coping");
                                oBeam.AddCoping(element);
                                tx.Commit();

                                CopedBeams.Add(oBeam);

                                tx.Start("changing distance");
                                var par = ParameterUtilsAc.GetParameter(oBeam, BuiltInParameter.STRUCTURAL_COPING_DISTANCE);
                                if (par != null)
                                    par.Set(copingDistance);
                                tx.Commit();
                            }

                        }
                    }
                }
                catch (Exception)
                {
                    // ignore
                }
            }
        }

        /// <summary>
        /// Method to make coping between members using intersection and with
        /// automatic length extension depending on beam 'b' parameter value.
        /// First select some beams(or other types) then it select the others to make the cop.
        /// </summary>
        /// <param name="oBeam">Beam to make the cop</param>
        /// <param name="copingDistance">Distance to show in the element parameters.</param>
        /// <param name="lstBeams">List of beams to test.</param>
        /// <param name="doc">Document where we are working</param>
        public static void MakeCoping4SelectedAutomatic1(FamilyInstance oBeam, double copingDistance, ref List<FamilyInstance> lstBeams, Document doc)
        {
            if (!Core.Core.isBeam(oBeam))
                return;

            var lc = oBeam.Location as LocationCurve;
            Line line1 = null;

            if (lc.Curve is Line)
            {
                line1 = lc.Curve as Line;

                line1.GetEndPoint(0);
                line1.GetEndPoint(1);
            }

            foreach (var element in lstBeams)
            {
                try
                {
                    if (!Core.Core.isBeam(element))
                        continue;

                    var lc1 = element.Location as LocationCurve;

                    if (lc1.Curve is Line)
                    {
                        var line2 = lc1.Curve as Line;

                        List<XYZ> result;
                        var intersectResult = IntersectionUtils.GetIntersections(line2, line1, out result);

                        if (intersectResult == SetComparisonResult.Overlap)
                        {
                            var halfBeamWidth = element.GetBeamBTransformed() / 2;
                            double extension = 0;
                            var angle = element.Angle(oBeam);

                            // caso a angulagem não seja 90 graus, tem de se aumentar o valor de distanceTo a colocar nos parametros
                            if (Math.Abs(angle - (Math.PI / 2)) > 0.001)
                            {
                                if (angle > Math.PI / 2)
                                {
                                    angle = Math.PI - angle;
                                }

                                var supportingBeamB = oBeam.GetBeamBTransformed();
                                extension = (halfBeamWidth / Math.Sin(angle)) + supportingBeamB / 2 / Core.Core.Tangent(angle);
                            }
                            else
                            {
                                // caso seja 90 ha um acrascimo praticamente nas cotas do topo da viga
                                extension = halfBeamWidth;
                            }

                            // aplicar os novos valores;
                            if (Math.Abs(line2.Project(line1.GetEndPoint(0)).Distance) < 0.001)
                                SortCopeUtilities.SetStartExtension(oBeam, extension);
                            else if (Math.Abs(line2.Project(line1.GetEndPoint(1)).Distance) < 0.001)
                                SortCopeUtilities.SetEndExtension(oBeam, extension);
                            else
                                continue;
                            oBeam.AddCoping(element);
                            CopedBeams.Add(oBeam);

                            var par = ParameterUtilsAc.GetParameter(oBeam, BuiltInParameter.STRUCTURAL_COPING_DISTANCE);
                            if (par != null)
                                par.Set(copingDistance);
                        }
                    }
                }
                catch (Exception)
                {
                    // ignore
                }
            }
        }

        /// <summary>
        /// Method to make coping between members using intersection and with
        /// automatic length extension depending on beam 'b' parameter value.
        /// First select some beams(or other types) then it select the others to make the cop.
        /// </summary>
        /// <param name="oBeam">Beam to make the cop</param>
        /// <param name="copingDistance">Distance to show in the element parameters.</param>
        /// <param name="lstBeams">List of beams to test.</param>
        /// <param name="useCut">Cut Boolean verification to use cut.</param>
        /// <param name="uiApp">UIAaplication variable</param>
        /// <param name="useBAlways">Use Original B Always in calculations</param>
        public static void MakeCoping4SelectedAutomatic(FamilyInstance oBeam, double copingDistance, ref List<FamilyInstance> lstBeams, bool useCut = false,
            UIApplication uiApp = null, bool useBAlways = false)
        {
            if (!Core.Core.isBeam(oBeam))
                return;

            var lc = oBeam.Location as LocationCurve;
            Line line1 = null;

            if (lc.Curve is Line)
            {
                line1 = lc.Curve as Line;

                line1.GetEndPoint(0);
                line1.GetEndPoint(1);
            }

            foreach (var element in lstBeams)
            {
                try
                {
                    if (!Core.Core.isBeam(element))
                        continue;

                    var lc1 = element.Location as LocationCurve;

                    if (lc1.Curve is Line)
                    {
                        var line2 = lc1.Curve as Line;

                        List<XYZ> result;
                        var intersectResult = IntersectionUtils.GetIntersections(line2, line1, out result);
                        if (intersectResult == SetComparisonResult.Overlap)
                        {
                            if (useCut == false)
                            {
                                var halfBeamWidth = element.GetBeamBTransformed() / 2;
                                if (useBAlways)
                                {
                                    halfBeamWidth = element.GetBeamB() / 2;
                                }

                                double extension = 0;
                                var coupedElementAngle = element.Angle(oBeam);

                                // caso a angulagem não seja 90 graus, tem de se aumentar o valor de distanceTo a colocar nos parametros
                                if (Math.Abs(coupedElementAngle - (Math.PI / 2)) > 0.001)
                                {
                                    if (coupedElementAngle > Math.PI / 2)
                                    {
                                        coupedElementAngle = Math.PI - coupedElementAngle;
                                    }

                                    double supportingBeamBtransformed = oBeam.GetBeamBTransformed();
                                    if (useBAlways)
                                    {
                                        supportingBeamBtransformed = oBeam.GetBeamB();
                                    }

                                    extension = ( halfBeamWidth / Math.Sin(coupedElementAngle)) + supportingBeamBtransformed / 2 / Core.Core.Tangent(coupedElementAngle);
                                }
                                else
                                {
                                    // caso seja 90 ha um acrascimo praticamente nas cotas do topo da viga
                                    extension = halfBeamWidth;
                                }

                                // aplicar os novos valores;
                                if (Math.Abs(line2.Project(line1.GetEndPoint(0)).Distance) < 0.001)
                                    SortCopeUtilities.SetStartExtension(oBeam, extension);
                                else if (Math.Abs(line2.Project(line1.GetEndPoint(1)).Distance) < 0.001)
                                    SortCopeUtilities.SetEndExtension(oBeam, extension);
                                else
                                    continue;

                                oBeam.AddCoping(element);

                                var par = ParameterUtilsAc.GetParameter(oBeam, BuiltInParameter.STRUCTURAL_COPING_DISTANCE);
                                if (par != null)
                                    par.Set(copingDistance);
                            }
                            else
                            {
                                CutFailureReason cutFailureReason = default(CutFailureReason);

                                var canCut = SolidSolidCutUtils.CanElementCutElement(oBeam, element, out cutFailureReason);

                                if (canCut)
                                {
                                    if (uiApp != null)
                                        SolidSolidCutUtils.AddCutBetweenSolids(uiApp.ActiveUIDocument.Document, element, oBeam, CutUtils.CUT_SPLIT_FACES);
                                }
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    // ignore
                }
            }
        }

        /// <summary>
        ///     Get all beams in the Revit document to help the auto-cut commands.
        /// </summary>
        /// <returns></returns>
        public static List<FamilyInstance> GetAllBeams()
        {
            var items = new List<FamilyInstance>();

            // Ler todas as vigas do projeto
            var ofc = new FilteredElementCollector(_uiApp.ActiveUIDocument.Document);
            ofc.OfClass(typeof(FamilyInstance));
            ofc.OfCategory(BuiltInCategory.OST_StructuralFraming);

            var faminstList = ofc.ToElements();
            foreach (FamilyInstance familyInst in faminstList)
            {
                items.Add(familyInst);
            }

            return items;
        }


        /// <summary>
        /// Method to make coping between members using intersection and with
        /// automatic length extension depending on beam 'b' parameter value.
        /// First select some beams(or other types) then it select the others to make the cop.
        /// Usually it is inverted the beams logic.
        /// First select beams(or other types) then it select the supporting element of the first to make the cop.
        /// </summary>
        /// <param name="oBeam"></param>
        /// <param name="copingDistance"></param>
        /// <param name="lstBeams"></param>
        /// <param name="useCut"></param>
        /// <param name="uiApp"></param>
        /// <param name="inverseBeams"></param>
        public static void MakeCoping4SelectedAutomaticInverse(FamilyInstance oBeam, double copingDistance, ref List<FamilyInstance> lstBeams, 
            bool useCut = false, UIApplication uiApp = null, bool inverseBeams = false)
        {
            if (!Core.Core.isBeam(oBeam))
                return;

            var lc = oBeam.Location as LocationCurve;
            Line line1 = null;

            if (lc.Curve is Line)
            {
                line1 = lc.Curve as Line;

                line1.GetEndPoint(0);
                line1.GetEndPoint(1);
            }

            foreach (var element in lstBeams)
            {
                try
                {
                    if (!Core.Core.isBeam(element))
                        continue;

                    var lc1 = element.Location as LocationCurve;

                    if (lc1.Curve is Line)
                    {
                        var line2 = lc1.Curve as Line;

                        List<XYZ> result;
                        var intersectResult = IntersectionUtils.GetIntersections(line2, line1, out result);
                        if(intersectResult == SetComparisonResult.Overlap)
                        {
                            if (useCut == false)
                            {
                                var halfBeamWidth = element.GetBeamBTransformed() / 2;
                                double extension = 0;
                                var angle = element.Angle(oBeam);

                                // caso a angulagem não seja 90 graus, tem de se aumentar o valor de distanceTo a colocar nos parametros
                                if (Math.Abs(angle - (Math.PI / 2)) > 0.001)
                                {
                                    if (angle > Math.PI / 2)
                                    {
                                        angle = Math.PI - angle;
                                    }

                                    var supportingBeamB = oBeam.GetBeamBTransformed();
                                    extension = (halfBeamWidth / Math.Sin(angle)) + supportingBeamB / 2 / Core.Core.Tangent(angle);
                                }
                                else
                                {
                                    // caso seja 90 ha um acrascimo praticamente nas cotas do topo da viga
                                    extension = halfBeamWidth;
                                }

                                // aplicar os novos valores;
                                if (Math.Abs(line2.Project(line1.GetEndPoint(0)).Distance) < 0.001)
                                    SortCopeUtilities.SetStartExtension(oBeam, extension);
                                else if (Math.Abs(line2.Project(line1.GetEndPoint(1)).Distance) < 0.001)
                                    SortCopeUtilities.SetEndExtension(oBeam, extension);
                                else
                                    continue;

                                oBeam.AddCoping(element);

                                var par = ParameterUtilsAc.GetParameter(oBeam, BuiltInParameter.STRUCTURAL_COPING_DISTANCE);
                                if (par != null)
                                    par.Set(copingDistance);
                            }
                            else
                            {
                                CutFailureReason cutFailureReason = default(CutFailureReason);

                                var canCut = SolidSolidCutUtils.CanElementCutElement(oBeam, element, out cutFailureReason);

                                if (canCut)
                                {
                                    if (uiApp != null)
                                    {
                                        if (inverseBeams == false)
                                            SolidSolidCutUtils.AddCutBetweenSolids(uiApp.ActiveUIDocument.Document, element, oBeam);
                                        else
                                            SolidSolidCutUtils.AddCutBetweenSolids(uiApp.ActiveUIDocument.Document, oBeam, element);
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    // ignore
                }
            }
        }
    }
}
