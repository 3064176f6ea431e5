#region Imports
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using GarveDex.ElementUtils;
using GarveDex.Revit.Extentions.Utilities;
using GarveDex.Revit.SortAndCope.Core;
using GarveDex.Revit.SortAndCope.Forms;
using GarveDex.Revit.SortAndCope.Properties;
using GarveDex.Revit.SortAndCope.Utilities;
using GarveDex.Revit.UnitUtilities;
using GarveDex.Utilities.Extensions;

using Mui = Ac.Mui;
#endregion
namespace GarveDex.Revit.SortAndCope.ExternalCommands
{
    /// <tag>
    /// CopeRemove
    /// </tag>
    /// 
    /// <class>Command</class>
    /// 
    /// <remarks>Remove Coping</remarks>
    /// 
    /// <automation>No</automation>
    /// 
    public class ExternalCommandRemoveCopings
    {
        public static Result RemoveCopings(UIApplication uiApp)
        {
            Result result = Result.Succeeded;

            // A null application returns Succeeded without touching the document.
            if (uiApp == null) return result;

            //start of function code
            Transaction transaction = new Transaction( uiApp.ActiveUIDocument.Document, Mui.Localization.GetString("commandCope2Columns"));
            // The transaction is only created here. It is started after the dialog is confirmed,
            // so an empty selection or a cancelled dialog never opens it.
            try
            {
                List<Element> selectedElements = new List<Element>();
                // Only structural framing family instances and the members of selected trusses are
                // collected. Every other selected element is ignored.
                foreach (Element element in SelectionUtils.GetSelectionElements(uiApp.ActiveUIDocument))
                {
                    if (element is FamilyInstance)
                    {
                        FamilyInstance beam = element as FamilyInstance;
                        if (beam.Category.Id.IntOrLong() == (int)BuiltInCategory.OST_StructuralFraming) selectedElements.Add(beam);
                    }
                    else if (element is Truss)
                    {
                        Truss truss = element as Truss;

                        // Truss members are added without a category check. Later, only those that
                        // are FamilyInstances are processed.
                        foreach (ElementId elementIdMember in truss.Members)
                        {
                            Element elementMember = CollectorUtils.GetElement(uiApp.ActiveUIDocument.Document, elementIdMember);
                            selectedElements.Add(elementMember);
                        }
                    }
                }

                if (selectedElements.Count > 0)
                {
                    Dictionary<string, object> dicFormItems = new Dictionary<string, object>();
                    // The registry holds extensions in API internal units, with "0" as the
                    // default. They are converted to document display units for the form.
                    dicFormItems["tbStartExtension"] = Convert.ToDouble(RegistryConfig.LoadLastValue(Resources.SoftwareName, "SetDefaultBeamStartExtension", "0")).Document_Length_DUT_FromApi(uiApp.ActiveUIDocument.Document);
                    dicFormItems["tbEndExtension"] = Convert.ToDouble(RegistryConfig.LoadLastValue(Resources.SoftwareName, "SetDefaultBeamEndExtension", "0")).Document_Length_DUT_FromApi(uiApp.ActiveUIDocument.Document);
                    // The checkbox state is stored as a boolean string, "False" by default.
                    dicFormItems["checkBoxNotChange"] = RegistryConfig.LoadLastValue(Resources.SoftwareName, "SetDefaultBeamNotChange", false.ToString());

                    BeamConstructionParametersForm form = new BeamConstructionParametersForm(uiApp.ActiveUIDocument.Document, ref dicFormItems);
                    var dialogResult = form.ShowDialog();
                    // The parameters are read back from the form even when it is cancelled, but
                    // they are only used after OK.
                    dicFormItems = form.m_params;
                    form.Dispose();
                    if (dialogResult != DialogResult.OK)
                    {
                        return result;
                    }

                    // Convert back to internal units before saving, so the next load converts from
                    // the same units it stored.
                    dicFormItems["tbStartExtension"] = Convert.ToDouble(dicFormItems["tbStartExtension"]).Document_Length_DUT_ToApi(uiApp.ActiveUIDocument.Document);
                    dicFormItems["tbEndExtension"] = Convert.ToDouble(dicFormItems["tbEndExtension"]).Document_Length_DUT_ToApi(uiApp.ActiveUIDocument.Document);

                    RegistryConfig.SaveLastValue(Resources.SoftwareName, "SetDefaultBeamStartExtension", Convert.ToString(dicFormItems["tbStartExtension"]));
                    RegistryConfig.SaveLastValue(Resources.SoftwareName, "SetDefaultBeamEndExtension", Convert.ToString(dicFormItems["tbEndExtension"]));
                    RegistryConfig.SaveLastValue(Resources.SoftwareName, "SetDefaultBeamNotChange", Convert.ToString(dicFormItems["checkBoxNotChange"]));

                    transaction.Start();
                    foreach (Element item in selectedElements)
                    {
                        if (item is FamilyInstance)
                        {
                            FamilyInstance beam = item as FamilyInstance;
                            // A null coping set means the beam has nothing to remove.
                            ElementSet copings = ElementInfoUtils.GetCopings(beam);
                            if (copings != null)
                            {
                                foreach (FamilyInstance coping in copings)
                                {
                                    beam.RemoveCoping(coping);

                                    // The extensions are set once for every removed coping,
                                    // negated from the stored values. When the checkbox is set,
                                    // the extensions stay as they are.
                                    if (!Convert.ToBoolean(dicFormItems["checkBoxNotChange"]))
                                    {
                                        SortCopeUtilities.SetStartExtension(beam, -Convert.ToDouble(dicFormItems["tbStartExtension"]));
                                        SortCopeUtilities.SetEndExtension(beam, -Convert.ToDouble(dicFormItems["tbEndExtension"]));
                                    }
                                }
                            }
                        }

                    }
                    transaction.Commit();
                }
                else
                {
                    // An empty selection shows a message and returns before any transaction
                    // starts.
                    UtilitiesSortCope.ShowMessage("message007", Core.Core.FormProgressTitle);
                    return result;
                }
            }
            catch
            {
                // Any exception ends up here. Rollback is only needed if the transaction was
                // actually started.
                if (transaction != null && transaction.GetStatus() == TransactionStatus.Started)
                {
                    transaction.RollBack();
                }
                result = Result.Failed;
            }
            finally
            {
                transaction.Dispose();
            }

            // A caught exception reports Failed, every other path Succeeded.
            return result;
        }

    }
}
