using GarveDex.Revit.Extentions.AppVerCheckUtils;
using GarveDex.Revit.SortAndCope.Commands;

namespace GarveDex.Revit.SortAndCope.UpdaterControl
{
    internal static class UpdateCheck
    {
        /// <summary>
        /// Asks the update server whether a newer build of SortAndCope is out; where one is, the update
        /// command opens its address.
        /// </summary>
        internal static bool IsUpdateRequired()
        {
            var updateUrl = string.Empty;
            var required = VersionCheck.IsUpdateRequiredForCurrentBuild(CurrentComponent.Component.Parameters.GetValue("AppShortName"), ref updateUrl,
                CurrentPackage.Package.Definition.Id, CurrentPackage.Package.VersionMinor, CurrentPackage.Package.Definition.VersionMajor, CurrentPackage.Package.VersionBuild);
            if (required)
            {
                commandUpdate.UpdateUrl = updateUrl;
            }
            return required;
        }
    }
}
