/*
 * Shows one task dialog over the layers gathered for framing, with the counts of framed hosts and
 * one line per layer that is not Valid. Cancel returns Cancelled; any other close returns
 * Succeeded and leaves the list unchanged.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.UI;
using GarveDex.ElementUtils;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;
using GarveDex.Revit.FramingExtensions4D.Frame.Layers;
using GarveDex.Utilities.AppDomainUtils;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Validation.PreFrameValidate
{
    /// <summary>
    /// Tells the user which layers can't be framed and why, and lets the user frame the others or cancel.
    /// </summary>
    public class PreFrameValidation
    {
        public PreFrameValidation(LayersToFrameProvider layerProvider)
        {
        }

        public Result Validate(ref List<FrameLayerData> layersToFrame, ValidationSummaryInfo validationSummary, FrameLayerType[] frameLayerTypes)
        {
            // Each line gives the family and type name, the link number, and the localized text
            // whose key is "message" plus the error's name, such as messageNoConfiguration.
            var invalid = layersToFrame.Where(x => x.ValidationResult != PreFrameValidationError.Valid)
                .Select(x => x.FrameHost.DirectFrameHost.GetFamilyAndTypeName(true) + ", " + x.LayerLinkInfo?.Number + ": " +
                             FramingLocalizationUtils.GetString("message" + x.ValidationResult));
            // OkCount and TotalCount fill the pattern's two slots: with "{0} / {1}", 3 of 5 reads
            // "3 / 5".
            var dialog = new TaskDialog(ConfigAppDomain.GetComponentDisplayName())
            {
                MainInstruction = string.Format(FramingLocalizationUtils.GetString("messageFramedHostsOfAll", "{0} / {1}"), validationSummary.OkCount, validationSummary.TotalCount),
                MainContent = string.Join("\n", invalid),
                CommonButtons = TaskDialogCommonButtons.Ok | TaskDialogCommonButtons.Cancel
            };
            return dialog.Show() == TaskDialogResult.Cancel ? Result.Cancelled : Result.Succeeded;
        }
    }
}
