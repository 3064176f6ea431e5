/*
 * Returns how far a plate extends past the start and end of its location curve, so callers can add
 * these to the curve length. The source depends on the active tool in GLOBAL_STATE. Wood walls and
 * wood floors read Revit's built-in start and end extension parameters. Wood roofs and the steel
 * tool compute the value from inherited family values. If no tool check matches, the result is 0.
 */
using GarveDex.ElementUtils;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing;
using GarveDex.Revit.FramingExtensions4D.Classes.Split.StudSplit;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Split.PlateSplit {
    public class SplitPlateStartEndLengthener : SplitStudStartEndLengthener {
        /// <summary>
        /// The base's third argument is true only when a frame is passed.
        /// </summary>
        public SplitPlateStartEndLengthener(Element plate, TotalFrame frame = null) : base(plate, frame, frame is object) {
        }

        #region SOLID

        public override double GetEndLengthen() {
            var ret = 0.0;

            // Wall and floor return straight away, so the roof and steel branches below run only
            // for other tools.
            if(GLOBAL_STATE.IsWoodWall()) {
                return _element.GetParameterValueAsDoubleNotNullable(BuiltInParameter.END_EXTENSION);
            }

            if(GLOBAL_STATE.IsWoodFloor()) {
                return _element.GetParameterValueAsDoubleNotNullable(BuiltInParameter.END_EXTENSION);
            }

            if(GLOBAL_STATE.IsWoodRoof()) {
                // The Iif factor times half the end flange, plus the end gap, is subtracted. For
                // example, 0.5 - (1 * 0.2 / 2 + 0.01) gives 0.39.
                ret = Lengthen_End - (AutoFormulaManagerBase.Iif(End_Extension, -1, AutoFormulaManagerBase.Iif(Butt_Connection, 1, 0)) * End_Flange / 2 + End_Gap);
            }

            // This check runs after the roof branch and also writes ret, so if both checks are
            // true the steel value wins.
            if(GLOBAL_STATE.IsSteelTool()) {
                ret = Lengthen_End - B_End - Sh_End + End_Gap;
                // Families without a Lengthen_End parameter drop the computed value and fall back
                // to the built-in END_EXTENSION.
                if(!_element.HasParameterInstanceOrType("Lengthen_End")) {
                    ret = _element.GetParameterValueAsDoubleNotNullable(BuiltInParameter.END_EXTENSION);
                }
            }
            return ret;
        }

        public override double GetStartLengthen() {
            var ret = 0.0;

            if(GLOBAL_STATE.IsWoodWall()) {
                return _element.GetParameterValueAsDoubleNotNullable(BuiltInParameter.START_EXTENSION);
            }

            if(GLOBAL_STATE.IsWoodFloor()) {
                return _element.GetParameterValueAsDoubleNotNullable(BuiltInParameter.START_EXTENSION);
            }

            if(GLOBAL_STATE.IsWoodRoof()) {
                ret = Lengthen_Start - (AutoFormulaManagerBase.Iif(End_Extension, -1, AutoFormulaManagerBase.Iif(Butt_Connection, 1, 0)) * Start_Flange / 2 + End_Gap);
            }

            if(GLOBAL_STATE.IsSteelTool()) {
                ret = Lengthen_Start - B_Start - Sh_Start + End_Gap;
                // The same fallback as for the end: without Lengthen_Start, the built-in
                // START_EXTENSION is used.
                if(!_element.HasParameterInstanceOrType("Lengthen_Start")) {
                    ret = _element.GetParameterValueAsDoubleNotNullable(BuiltInParameter.START_EXTENSION);
                }
            }
            return ret;
        }

        #endregion
    }
}
