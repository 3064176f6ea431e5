using GarveDex.BimCore.Enums;
using GarveDex.BimCore.Models.Parameters;

namespace GarveDex.Revit.Extentions.Common.Controls.SortMarkClasses.HellperClasses
{
    /// <summary>
    /// The parameters that sorting and marking offers besides those of the elements: "by configuration" (each
    /// configuration writes to its own parameter), "create a shared parameter", and the computed number.
    /// </summary>
    public static class AdditionalCalculatedParamInfoUtils
    {
        public const string ByConfigurationParamGuid = "2b2a8c4e-5f0e-4f4c-9a51-6d8f0c1e7a10";

        public const string CreateSharedParamGuid = "7c1d4e2f-3a5b-4c6d-8e9f-0a1b2c3d4e5f";

        public const string CalculatedSortMarkParamGuid = "9e8d7c6b-5a4f-4e3d-2c1b-0a9f8e7d6c5b";

        public static IParamInfo ConstructByConfigurationParamInfo()
        {
            return new ParamInfo(ByConfigurationParamGuid, Ac.Mui.Localization.GetString("globalCaptionByConfiguration"), ParameterSource.Calculated);
        }

        public static IParamInfo ConstructCreateSharedParamParamInfo()
        {
            return new ParamInfo(CreateSharedParamGuid, Ac.Mui.Localization.GetString("globalCaptionCreateSharedParameter"), ParameterSource.Calculated);
        }

        public static bool IsByConfigParam(string uid)
        {
            return uid == ByConfigurationParamGuid;
        }

        public static bool IsCalculatedSortMarkParamGuid(string uid)
        {
            return uid == CalculatedSortMarkParamGuid;
        }
    }
}
