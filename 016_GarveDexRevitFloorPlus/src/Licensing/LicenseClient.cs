// Stand-in for the maker's licence server client: no licence server can be had here, so every request
// is refused. Written from this project's calls; not the maker's code.
using GarveDex.AccLicensing.Enums;

namespace GarveDex.Licensing
{
    public static class LicenseClient
    {
        public static LicenseStatus Request(string componentId)
        {
            return LicenseStatus.Refused;
        }
    }
}
