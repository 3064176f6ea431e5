using GarveDex.Utilities.AppDomainUtils;

namespace GarveDex.GlobalConstants
{
    public static class GenericConstants
    {
        /// <summary>
        /// Where the product's family library is published, as the product's settings give it.
        /// </summary>
        public static string WebPathToFamilyLibrary => ConfigAppDomain.GetValue(nameof(WebPathToFamilyLibrary), string.Empty);
    }
}
