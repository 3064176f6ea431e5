/*
 * Reads how far a framing element reaches past its line from the element's parameters. The public
 * start and end lengthenings come from the built-in START_EXTENSION and END_EXTENSION parameters.
 * The protected properties read named family parameters, instance value first and type value
 * otherwise, for derived classes to combine by overriding the two virtual getters.
 */
using Autodesk.Revit.DB;
using GarveDex.ElementUtils;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Split.StudSplit
{
    /// <summary>
    /// How far a split frame element reaches past its location line at its start and end: its extensions and the
    /// lengthening, flange, gap and shortening parameters of the framing families (instance, else type).
    /// </summary>
    public class SplitStudStartEndLengthener
    {
        /// <summary>
        /// Read again on every property access and never cached, so a parameter change shows at the
        /// next read.
        /// </summary>
        protected readonly Element _element;

        public SplitStudStartEndLengthener(Element element, TotalFrame frame, bool isInFrame)
        {
            _element = element;
        }

        /// <summary>
        /// Each property's name, through nameof, is also the parameter name it reads, so renaming a
        /// property changes which parameter is read.
        /// </summary>
        protected double Lengthen_Start => GetValue(nameof(Lengthen_Start));
        protected double Lengthen_End => GetValue(nameof(Lengthen_End));
        protected double Start_Flange => GetValue(nameof(Start_Flange));
        protected double End_Flange => GetValue(nameof(End_Flange));
        protected double End_Gap => GetValue(nameof(End_Gap));
        protected double B_Start => GetValue(nameof(B_Start));
        protected double B_End => GetValue(nameof(B_End));
        protected double Sh_Start => GetValue(nameof(Sh_Start));
        protected double Sh_End => GetValue(nameof(Sh_End));
        protected bool End_Extension => _element.GetParameterValueAsBooleanNotNullableInstanceOrType(nameof(End_Extension));
        protected bool Butt_Connection => _element.GetParameterValueAsBooleanNotNullableInstanceOrType(nameof(Butt_Connection));

        /// <summary>
        /// Returns only the built-in extension; none of the family parameters above enter this base
        /// result.
        /// </summary>
        public virtual double GetStartLengthen()
        {
            return _element.GetParameterValueAsDoubleNotNullable(BuiltInParameter.START_EXTENSION);
        }

        public virtual double GetEndLengthen()
        {
            return _element.GetParameterValueAsDoubleNotNullable(BuiltInParameter.END_EXTENSION);
        }

        /// <summary>
        /// Shared reader for the length properties, instance value first and type value otherwise.
        /// </summary>
        private double GetValue(string name)
        {
            return _element.GetParameterValueInstaceOrTypeDoubleNotNulable(name);
        }
    }
}
