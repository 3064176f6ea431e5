using System;
using System.IO;
using Autodesk.Revit.DB;
using GarveDex.Utilities.AppDomainUtils;

namespace GarveDex.Revit.FramingExtensions4D
{
    /// <summary>
    /// Names of the parameters the framing writes on its elements, and the folders of its configurations.
    /// </summary>
    public static partial class GLOBAL_PARAMETERS
    {
        public const string LEFT_SIDE = "Left Side";
        public const string RIGHT_SIDE = "Right Side";
        public const string SPLIT_LENGTHEN_START = "Split Lengthen Start";
        public const string SPLIT_LENGTHEN_END = "Split Lengthen End";
        public const string PlacementIsFromStart = "Placement Is From Start";
        public const string PlacementIsFromEnd = "Placement Is From End";
        public const string SDIM_CONFS_FOLDER_NAME = "SmartDimensions";

        public static bool IsTruss { get; set; }

        /// <summary>
        /// The unit system of the component library: configurations are kept per unit system.
        /// </summary>
        public static DisplayUnit DUT =>
            string.Equals(ConfigAppDomain.GetComponentLibraryUnitType(), "Imperial", StringComparison.OrdinalIgnoreCase)
                ? DisplayUnit.IMPERIAL
                : DisplayUnit.METRIC;

        /// <summary>
        /// The Metric or Imperial folder of the configurations of the current unit system.
        /// </summary>
        public static string CONF_PREFIX => DUT == DisplayUnit.IMPERIAL ? "Imperial" : "Metric";

        public static string GetBeamLenghthenStartParameterName() => SPLIT_LENGTHEN_START;

        public static string GetBeamLenghthenEndParameterName() => SPLIT_LENGTHEN_END;

        public static string GetRootFolderOfWorkshopAndDimensioning()
        {
            return ApplicationData.GetApplicationDataAndToolFolder();
        }

        public static string GetWorkshopDrawingConfigurationPath()
        {
            return Path.Combine(GetRootFolderOfWorkshopAndDimensioning(), "WorkshopDrawings", CONF_PREFIX);
        }

        public static string GetDimensioningConfigPath()
        {
            return Path.Combine(GetRootFolderOfWorkshopAndDimensioning(), "Dimensioning", CONF_PREFIX);
        }

        public static string GetSplitPartsConfigPath()
        {
            return ApplicationData.GetFolderInApplicationDataAndToolFolder("SplitParts");
        }

        public static string GetSplitSheathingPartsConfigPath()
        {
            return ApplicationData.GetFolderInApplicationDataAndToolFolder("SplitSheathingParts");
        }
    }
}
