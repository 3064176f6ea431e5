using GarveDex.AccLicensing.Enums;
using GarveDex.Licensing;

namespace GarveDex.LicensingUtils
{
    public static class LicenseUtils
    {
        /// <summary>
        /// Whether the licence server grants the licence of the component <paramref name="componentId"/>.
        /// </summary>
        public static bool IsLicensed(string componentId)
        {
            return LicenseClient.Request(componentId) == LicenseStatus.Granted;
        }
    }
}
