using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using GarveDex.Revit.Extentions.Utilities;
using GarveDex.Revit.FramingExtensions4D.Classes.XmlConfigurations;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Controlers
{
    /// <summary>
    /// The check of the framing configurations' custom connections (cCheckCustomConnections): a custom connection that
    /// places beams of a type (its override type) that the document lacks can't be framed here. The configurations'
    /// connections name no other configuration, so the type is all there is to check.
    /// </summary>
    public static class CustomConnectionsChecker
    {
        /// <summary>"configuration: join" for each custom connection whose beams' type the document lacks.</summary>
        public static List<string> Check(Document doc)
        {
            return WallPlusConfigRepository.GetConfigurationsRepository().GetConfigBaseInfo(false)
                .SelectMany(configuration => configuration.DefaultWallFrame.GetAllFrameEndJoinsConnectionConfigs().Distinct()
                    .Where(x => x.CustomConnection?.HasDefinedBeams() == true && !string.IsNullOrEmpty(x.CustomConnection.OverrideTypeUID)
                                && doc.GetElement(x.CustomConnection.OverrideTypeUID) == null)
                    .Select(x => configuration.ConfigurationName + ": " + x.ConnectionJoinType))
                .Distinct().ToList();
        }

        /// <summary>Tells the user the custom connections whose type the document lacks, under the caption.</summary>
        public static Result ShowCheck(Document doc, string caption)
        {
            MessageBoxUtilities.ShowMessage1(string.Join("\n", Check(doc).Prepend(caption)));
            return Result.Succeeded;
        }
    }
}
