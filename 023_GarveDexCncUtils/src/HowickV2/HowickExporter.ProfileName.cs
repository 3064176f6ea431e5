using Autodesk.Revit.DB;
using GarveDex.ElementExtentions.StorageClasses.CNC;
using GarveDex.ElementExtentions.StorageClasses.CNC.DataClasses;
using GarveDex.CncUtils.ExportDestination.Model;
using GarveDex.Revit.FramingExtensions4D.Forms.CncExporter.DataClasses;

namespace GarveDex.CncUtils.HowickV2
{
    public partial class HowickExporter
    {
        /// <summary>
        /// The PROFILE of a file: by the profile name settings, for the machine of the export configuration and the
        /// member's family type; the standard profile where there are no settings.
        /// </summary>
        protected string GetProfileName(CNCElement element)
        {
            var cncType = (_cncElementCollection?.GetCncCommandInfo?.Target as CncConfig)?.CNC_Type ?? CncType.Howick;
            if (ProfileNameSettings == null)
            {
                return ProfileNameSettings.HowickDefaultProfileName;
            }

            return ProfileNameSettings.GetProfileName(cncType, element?.InstanceElement?.Symbol, _displayUnit == DisplayUnit.METRIC);
        }
    }
}
