// Stand-in for the check against the maker's update server: no update server can be had here, so no
// build is ever found newer than the one installed. Written from this project's calls; not the maker's code.
namespace GarveDex.Revit.Extentions.AppVerCheckUtils
{
    public static class VersionCheck
    {
        /// <summary>
        /// Whether the update server offers a build newer than the installed one; where it does, <paramref name="updateUrl"/>
        /// becomes the address of its download.
        /// </summary>
        public static bool IsUpdateRequiredForCurrentBuild(string appShortName, ref string updateUrl, string packageId, int versionMinor, int versionMajor, int versionBuild)
        {
            return false;
        }
    }
}
