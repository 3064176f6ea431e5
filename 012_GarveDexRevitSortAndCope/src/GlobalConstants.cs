/*
 * Gathers the family parameter names that the add-in reads or writes as compile-time constants, so
 * that every caller uses one spelling.
 */
namespace GarveDex.Revit.SortAndCope
{
    public class GlobalConstants
    {
        /// <summary>
        /// The values must match the family parameter names exactly, including case and
        /// underscores.
        /// </summary>
        public const string ParameterName_Cut_Start_HO = "Cut_Start_HO";
        public const string ParameterName_Cut_End_HO = "Cut_End_HO";
        public const string ParameterName_Ch_LSA = "Ch_LSA";
        public const string ParameterName_Ch_LEA = "Ch_LEA";
        public const string ParameterName_Ch_RSA = "Ch_RSA";
        public const string ParameterName_Ch_REA = "Ch_REA";
        public const string ParameterName_Ch_RTA = "Ch_RTA";
        public const string ParameterName_Ch_LTA = "Ch_LTA";
        public const string ParameterName_Slope_Angle = "Slope_Angle";
        public const string ParameterName_Slope_Angle_Start = "Slope_Angle_Start";
        public const string ParameterName_Slope_Angle_End = "Slope_Angle_End";
        public const string ParameterName_B_Left_Start = "B_Left_Start";
        public const string ParameterName_B_Left_End = "B_Left_End";
        public const string ParameterName_B_Right_Start = "B_Right_Start";
        public const string ParameterName_B_Right_End = "B_Right_End";
        public const string ParameterName_Cut_Top_Out = "Cut_Top_Out";
        public const string ParameterName_Cut_Top_In = "Cut_Top_In";
        /// <summary>
        /// This name and the one below contain a space rather than an underscore.
        /// </summary>
        public const string ParameterName_BCH_Ax = "BCH Ax";
        public const string ParameterName_TCH_Ax = "TCH Ax";
        public const string ParameterName_Move_Top = "Move_Top";
        public const string ParameterName_Move_Bottom = "Move_Bottom";
        /// <summary>
        /// The two names here are whole phrases with spaces and must be written exactly as shown.
        /// </summary>
        public const string ParameterName_Connect_to_Chord_Flange = "Connect to Chord Flange";
        public const string ParameterName_Chord_Flange_Parameter = "Chord Flange Parameter";
    }
}
