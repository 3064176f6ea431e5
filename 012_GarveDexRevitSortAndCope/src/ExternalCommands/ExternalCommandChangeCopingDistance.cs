/*
 * Changes the structural coping distance of beams and truss members in one transaction.
 * ChangeCopingDistance first reads the current selection only to learn whether beams, trusses or
 * both are involved, and records that in _copingDistanceTypes. It then shows
 * ChangeCopingDistanceForm, seeded with the last values saved in the registry. After OK it
 * converts the distances back to API units, saves every choice to the registry and gathers the
 * target elements from the whole project or the current selection. Each beam, or each member of
 * each truss, is then passed to ChangeDistance. Registry values are kept in API units and
 * converted to document units only for the form.
 */
using GarveDex.ElementUtils;
using GarveDex.Revit.Extentions.Common.Controls;
using GarveDex.Revit.Extentions.Utilities;
using GarveDex.Revit.SortAndCope.Core;
using GarveDex.Revit.SortAndCope.Properties;
using GarveDex.Revit.SortAndCope.Utilities;
using GarveDex.Revit.UnitUtilities;
using GarveDex.Utilities;
using static GarveDex.Utilities.Extensions.ElementIdExtensions;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;
using static GarveDex.ElementUtils.ParameterUtilsAc;
using Transaction = Autodesk.Revit.DB.Transaction;

namespace GarveDex.Revit.SortAndCope.ExternalCommands
{
    public class ExternalCommandChangeCopingDistance
    {
        /// <summary>
        /// Returns Succeeded when nothing usable is selected, when the dialog is not confirmed or
        /// when no targets are found. It returns Failed only when an exception occurs inside the
        /// transaction, after the rollback and the message.
        /// </summary>
        public Result ChangeCopingDistance(Dictionary<string, object> config, UIApplication uiApp)
        {
            var result = Result.Succeeded;
            
            Dictionary<string,object> savedUserSettings = new Dictionary<string, object>();

            // Default 'from' distance, used only when the registry has no saved value; like the
            // saved values it is in API units.
            var defaultCopingDistanceFrom = MyUnit.DefaultLengthToApiByDocumentUnits(uiApp.ActiveUIDocument.Document, 20, 1);
            
            List<Element> allBeamOrTruss = new List<Element>();

            // Only structural framing family instances and Truss elements are kept; every other
            // selected element is ignored at this stage.
            foreach(var item in SelectionUtils.GetSelectionElements(uiApp.ActiveUIDocument))
            {
                var beam = item as FamilyInstance;
                if (beam != null)
                {
                    if (beam.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_StructuralFraming)
                        allBeamOrTruss.Add(beam);
                }
                else
                {
                    var truss = item as Truss;
                    if (truss != null)
                        allBeamOrTruss.Add(truss);
                }
            }

            // Without a beam or truss in the selection the command shows a message and ends as
            // succeeded, before any dialog is shown.
            if(allBeamOrTruss.Count==0)
            {
                UtilitiesSortCope.ShowMessage("message007", Core.Core.FormProgressTitle);
                return Result.Succeeded;
            }

            // _copingDistanceTypes is an instance field, so it keeps entries from earlier calls on
            // the same object; later it limits which kinds of elements the whole-project search
            // collects.
            foreach (var element in allBeamOrTruss)
            {
                if (element is FamilyInstance)
                    _copingDistanceTypes.Add("Beam");
                else if (element is Truss)
                    _copingDistanceTypes.Add("Truss");
            }

            // Saved distances are read as API-unit strings and converted to document units for
            // display in the form; the three flags stay as the strings true or false.
            savedUserSettings["CopingDistanceFrom"] = Convert.ToDouble(RegistryConfig.LoadLastValue(Resources.SoftwareName, "SetDefaultCopingDistanceFrom", defaultCopingDistanceFrom.ToString())).Document_Length_DUT_FromApi(uiApp.ActiveUIDocument.Document);
            savedUserSettings["CopingDistanceTo"] = Convert.ToDouble(RegistryConfig.LoadLastValue(Resources.SoftwareName, "SetDefaultCopingDistanceTo", 0.ToString())).Document_Length_DUT_FromApi(uiApp.ActiveUIDocument.Document);
            savedUserSettings["CopingDistanceAll"] = RegistryConfig.LoadLastValue(Resources.SoftwareName, "SetDefaultCopingDistanceAll", false.ToString());
            savedUserSettings["CopingInAllProject"] = RegistryConfig.LoadLastValue(Resources.SoftwareName, "SetDefaultCopingInAllProject", true.ToString());
            savedUserSettings["CopingInSelectedElements"] = RegistryConfig.LoadLastValue(Resources.SoftwareName, "SetDefaultCopingInSelectedElements", false.ToString());

            ChangeCopingDistanceForm formCopingChange = new ChangeCopingDistanceForm(uiApp.ActiveUIDocument.Document, savedUserSettings, config);

            var dialogResult = formCopingChange.ShowDialog();

            // The form's m_params replaces the dictionary whatever the dialog result, so the
            // values read below are the ones the form left there.
            savedUserSettings = formCopingChange.m_params;
            formCopingChange.Dispose();

            if (dialogResult != System.Windows.Forms.DialogResult.OK)
                return result;

            // Converting back to API units keeps the registry in the units it is read in above,
            // and gives ChangeDistance values it can compare with the parameter's AsDouble.
            savedUserSettings["CopingDistanceFrom"] = Convert.ToDouble(savedUserSettings["CopingDistanceFrom"]).Document_Length_DUT_ToApi(uiApp.ActiveUIDocument.Document);
            savedUserSettings["CopingDistanceTo"] = Convert.ToDouble(savedUserSettings["CopingDistanceTo"]).Document_Length_DUT_ToApi(uiApp.ActiveUIDocument.Document);

            RegistryConfig.SaveLastValue(Resources.SoftwareName,"SetDefaultCopingDistanceFrom", Convert.ToString(savedUserSettings["CopingDistanceFrom"]));
            RegistryConfig.SaveLastValue(Resources.SoftwareName,"SetDefaultCopingDistanceTo", Convert.ToString(savedUserSettings["CopingDistanceTo"]));

            var allBeams = Convert.ToBoolean(savedUserSettings["CopingDistanceAll"]);

            var inAllProject = Convert.ToBoolean(savedUserSettings["CopingInAllProject"]);
            var inSelectedElements = Convert.ToBoolean(savedUserSettings["CopingInSelectedElements"]);

            RegistryConfig.SaveLastValue(Resources.SoftwareName, "SetDefaultCopingDistanceAll", allBeams.ToString());
            RegistryConfig.SaveLastValue(Resources.SoftwareName, "SetDefaultCopingInAllProject", inAllProject.ToString());
            RegistryConfig.SaveLastValue(Resources.SoftwareName, "SetDefaultCopingInSelectedElements", inSelectedElements.ToString());

            var allBeamOrTrussForCopingDistance = new List<Element>();

            // Whole-project mode wins over selection mode; if neither flag is true the list stays
            // empty and the method returns without opening a transaction.
            if (inAllProject)
            {
                if (_copingDistanceTypes.Contains("Beam"))
                {
                    foreach (var element in new FilteredElementCollector(uiApp.ActiveUIDocument.Document)
                        .OfClass(typeof(FamilyInstance))
                        .OfCategory(BuiltInCategory.OST_StructuralFraming)
                        .ToElements())
                    {
                        // Framing whose host is a Truss is left out, so in whole-project mode
                        // truss members change only when a truss was selected and the truss branch
                        // below collects it.
                        var fam = element as FamilyInstance;
                        if (fam == null || fam.Host == null || !(fam.Host is Truss))
                            allBeamOrTrussForCopingDistance.Add(element);
                    }
                }

                if (_copingDistanceTypes.Contains("Truss"))
                {
                    foreach (var element in new FilteredElementCollector(uiApp.ActiveUIDocument.Document)
                        .OfClass(typeof(Truss))
                        .WhereElementIsNotElementType()
                        .ToElements())
                    {
                        allBeamOrTrussForCopingDistance.Add(element);
                    }
                }
            }
            else if (inSelectedElements)
            {
                // In selection mode the selection is read again and every element in it is taken
                // unfiltered; the loop below acts only on family instances and trusses.
                var selection = SelectionUtils.GetSelectionElements(uiApp.ActiveUIDocument);
                if (selection.Count > 0)
                    allBeamOrTrussForCopingDistance = new List<Element>();

                foreach (var item in selection)
                    allBeamOrTrussForCopingDistance.Add(item);
            }

            if (CollectionUtils.IsNullOrEmptyIList(allBeamOrTrussForCopingDistance))
                return result;

            // All changes share one transaction, so a failure on any element rolls back the
            // changes already made to the others.
            Transaction modifyCoping = new Transaction(uiApp.ActiveUIDocument.Document, Ac.Mui.Localization.GetString("commandChangeCopingDistance"));

            try
            {
                modifyCoping.Start();

                foreach (var element in allBeamOrTrussForCopingDistance)
                {
                    if (element is FamilyInstance)
                    {
                        ChangeDistance(element, allBeams, savedUserSettings);
                    }
                    else if (element is Truss truss)
                    {
                        // Truss members come as ids and are resolved to elements before their
                        // coping distance is changed.
                        foreach (var item in truss.Members)
                            ChangeDistance(CollectorUtils.GetElement(uiApp.ActiveUIDocument.Document, item), allBeams, savedUserSettings);
                    }
                }

                modifyCoping.Commit();
            }
            catch (Exception ex)
            {
                // The rollback runs only while the transaction is still started; disposal happens
                // in finally either way.
                if (modifyCoping != null)
                {
                    if (modifyCoping.GetStatus() == TransactionStatus.Started)
                        modifyCoping.RollBack();
                }
                result = Result.Failed;
                TaskDialog.Show(Ac.Mui.Localization.GetString("commandChangeCopingDistance"), ex.Message);
            }
            finally
            {
                modifyCoping.Dispose();
            }
            return result;        
        }
        /// <summary>
        /// Sets STRUCTURAL_COPING_DISTANCE to CopingDistanceTo on elements that have the parameter.
        /// With bAll every such element changes; otherwise only those whose current value is within
        /// 0.0001 of CopingDistanceFrom. Example: with From 0.5 and To 0.3, a current 0.50005
        /// differs by 0.00005 and becomes 0.3, while 0.6 stays unchanged.
        /// </summary>
        private static void ChangeDistance(Element element, bool bAll, Dictionary<string, object> paramsDictionary)
        {
            var distance = element.GetParameter(BuiltInParameter.STRUCTURAL_COPING_DISTANCE);

            if (distance != null)
            {
                if (bAll || Math.Abs(distance.AsDouble() - Convert.ToDouble(paramsDictionary["CopingDistanceFrom"])) < 0.0001)
                    distance.Set(Convert.ToDouble(paramsDictionary["CopingDistanceTo"]));
            }
        }
        /// <summary>
        /// Filled from the selection and read only in whole-project mode, to decide which kinds of
        /// elements to collect.
        /// </summary>
        private HashSet<string> _copingDistanceTypes = new HashSet<string>();
    }
}
