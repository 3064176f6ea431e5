/*
 * Central store of names and switches for the rules features: configuration file names, parameter
 * names, rule parameter keys, and split and face-insert switches. The class has no instance state.
 * Most members are compile-time constants, but the last three fields are static and can be changed
 * at runtime, and any such change is seen by every caller in the process.
 */
using System;
using System.Collections.Generic;

namespace GarveDex.Revit.Extentions.VB
{
    public class GlobalConstantsIE
    {
        // #######################################
        // Rules Constants
        internal const string RulesConfigurationChangesVersion = "1.1";
        internal const string RulesConfigurationFileName = "_RulesConfiguration.xml";
        internal const string RulesConfigurationChangesFileName = "_RulesConfigurationChanges.xml";
        internal const string ElementGroupingRoomNumber = "RoomNumber";
        internal const string RoomPowerParameterName = "Design Heating Load";
        internal const string ElementTypePowerParameterName = "Power";
        // #######################################
        // Hosting Constants
        internal const string HostID = "HostID";
        // #######################################
        // Structural Framing Constants
        internal const string BeamDetailType = "Beam Detail Type";
        internal const string H3 = "H3";
        internal const string ColumnDetailType = "Column Detail Type";
        // #######################################
        // Rules Parameters Collection
        internal const string DistanceTo_ParameterName = "Distance To";
        internal const string ConnectionRotation_ParameterName = "Connection Rotation";
        /// <summary>
        /// Unlike its neighbours, this constant is public. C# copies a const value into each
        /// assembly that reads it, so changing this text means rebuilding those assemblies as well.
        /// </summary>
        public const string ConnectionType_RuleParameterName = "ConnectionType";
        /// <summary>
        /// These single-letter values are separate from the ConnectionType key above, so renaming
        /// one does not change the other.
        /// </summary>
        internal const string ConnectionType_V_RuleParameterName = "V";
        internal const string ConnectionType_H_RuleParameterName = "H";
        internal const string ConnectionDirection_RuleParameterName = "ConnectionDirection";
        internal const string Connect2Category_RuleParameterName = "Connect2Category";
        internal const string IntersectionCategory_RuleParameterName = "IntersectionCategory";
        internal const string IntersectionFamilyType_RuleParameterName = "IntersectionFamilyType";
        /// <summary>
        /// This is the only key in this group that has no matching entry in SmartHangersRulesOrder
        /// below.
        /// </summary>
        internal const string IntersectionMaxDistance_RuleParameterName = "IntersectionMaxDistance";
        // #######################################
        // Split & Face insert 
        internal const bool AllowVerticalElementsInHorizontalFaceInsert = true;
        /// <summary>
        /// These are const, so code that branches on them is fixed at compile time, and changing
        /// one requires a rebuild.
        /// </summary>
        internal const bool AllowVerticalElementsInSplit = true;
        // #######################################
        // DataTable Constants
        internal const string Rule_FieldName = "Rule";
        // ########################################
        // Show additional parameter options
        internal static bool ShowAdditionalParameters = true;
        // ########################################
        // Smart Hangers
        internal static bool IsSmartHangers = false;
        /// <summary>
        /// Five of these entries repeat the values of the rule parameter constants above as literal
        /// strings. If one of those constants changes its value, the matching entry here must be
        /// updated by hand. The list is also mutable and shared by every caller.
        /// </summary>
        internal static List<string> SmartHangersRulesOrder = new List<string> {
            "LayoutRule",
            "LayoutRuleValue",
            "Justification",
            "SEExtension",
            "SEExtensionOption",
            "Offset",
            "ConnectionType",
            "ConnectionDirection",
            "Connect2Category",
            "IntersectionCategory",
            "IntersectionFamilyType"
        };
    }
}
