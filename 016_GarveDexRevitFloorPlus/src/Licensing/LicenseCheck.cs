using GarveDex.LicensingUtils;
using GarveDex.Revit.Extentions.Licensing;

namespace GarveDex.Revit.Licensing
{
    public static class LicenseCheck
    {
        /// <summary>
        /// The licence check a command makes before it runs: true where the component's licence is
        /// granted; else the user is told and the command must not run.
        /// </summary>
        public static bool Check(string componentId, string title)
        {
            if (LicenseUtils.IsLicensed(componentId))
            {
                return true;
            }
            LicenseMessage.ShowRefused(title);
            return false;
        }
    }
}
