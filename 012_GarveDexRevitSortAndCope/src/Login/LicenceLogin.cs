using GarveDex.Revit.Licensing;

namespace GarveDex.Revit.SortAndCope.Login
{
    public static class LicenceLogin
    {
        /// <summary>
        /// The licence check SortAndCope makes before a command runs (Core.Start).
        /// </summary>
        public static bool Check()
        {
            return LicenseCheck.Check(CurrentComponentId.Id, CurrentComponent.Component.DisplayName);
        }
    }
}
