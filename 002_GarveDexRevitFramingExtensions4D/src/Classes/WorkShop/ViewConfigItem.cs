/*
 * Renames a Revit view to a prefixed name and, if asked, retries with numbered versions of the
 * name until one sticks. A failure can be written to the assembly error log with a localized
 * message. The method returns true when the view ends up with the expected name or there is
 * nothing to rename.
 */
using GarveDex.ElementUtils;
using Autodesk.Revit.DB;
using GarveDex.Common;
using GarveDex.Revit.FramingExtensions4D.Forms.AssemblyErrorReport;
using GarveDex.Revit.FramingExtensions4D.Resources.ML;
using GarveDex.WorkshopDrawings.Assembly.Log;

namespace GarveDex.Revit.FramingExtensions4D.Classes.WorkShop
{
    public class ViewConfigItem
{
    public bool SetViewName(View view, string name, string viewNamePrefix = "", bool tryToSetOtherNameIfFailedToSetPassedOne = false, bool addErrorsToLog = true)
    {
        try
        {
            if (view != null && !string.IsNullOrWhiteSpace(viewNamePrefix + name))
            {
                if (tryToSetOtherNameIfFailedToSetPassedOne)
                {
                    string baseName = name;
                    string nameWithoutNumbers = baseName;
                    // Strips trailing digits but keeps at least one character, so "Section 3"
                    // becomes "Section " and "12" becomes "1".
                    while (nameWithoutNumbers.Length > 1 && char.IsDigit(nameWithoutNumbers[nameWithoutNumbers.Length - 1]))
                        nameWithoutNumbers = nameWithoutNumbers.Substring(0, nameWithoutNumbers.Length - 1);
                    // Tries at most 50 names. After a read-back mismatch, the next name is the
                    // stripped name, a space and the counter, such as "Section 1" and then
                    // "Section 2".
                    for (int i = 1; i <= 50; i++)
                    {
                        try
                        {
                            view.SetViewName(viewNamePrefix + baseName);
                            if (view.GetViewName() == viewNamePrefix + baseName)
                                break;
                            if (nameWithoutNumbers[nameWithoutNumbers.Length - 1] != ' ')
                                nameWithoutNumbers = nameWithoutNumbers + " ";
                            baseName = nameWithoutNumbers + i;
                        }
                        catch
                        {
                            // When renaming throws, the counter goes on the unstripped name with
                            // no space, such as "Section 31".
                            baseName = name + i;
                        }
                    }
                    // The last candidate becomes the expected name for the check below, so a loop
                    // that runs out of tries fails there.
                    name = baseName;
                }
                else
                    view.SetViewName(viewNamePrefix + name);
                if (view.GetViewName() != viewNamePrefix + name)
                {
                    if (addErrorsToLog)
                        AssemblyErrorLoger.Log(ReportItemType.ErrorModel, view, string.Format(SmartAssembliesML.GetString(SmartAssemblies.warnSettingAssemblyViewNameFailed), viewNamePrefix + name));
                    return false;
                }
            }
        }
        catch { return false; }
        // Also reached when the view is null or the combined name is blank.
        return true;
    }
}

}
