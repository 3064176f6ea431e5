using Autodesk.Revit.DB;

namespace GarveDex.Revit.SortAndCope.Utilities
{
    /// <summary>
    /// The start and end extensions of a beam (its "Start Extension" and "End Extension" parameters).
    /// </summary>
    public static class SortCopeUtilities
    {
        public static void SetStartExtension(this FamilyInstance beam, double value)
        {
            beam.get_Parameter(BuiltInParameter.START_EXTENSION)?.Set(value);
        }

        public static void SetEndExtension(this FamilyInstance beam, double value)
        {
            beam.get_Parameter(BuiltInParameter.END_EXTENSION)?.Set(value);
        }

        public static void GetStartExtension(this FamilyInstance beam, ref string name, ref double value)
        {
            GetExtension(beam.get_Parameter(BuiltInParameter.START_EXTENSION), ref name, ref value);
        }

        public static void GetEndExtension(this FamilyInstance beam, ref string name, ref double value)
        {
            GetExtension(beam.get_Parameter(BuiltInParameter.END_EXTENSION), ref name, ref value);
        }

        private static void GetExtension(Parameter parameter, ref string name, ref double value)
        {
            if (parameter == null)
                return;
            name = parameter.Definition.Name;
            value = parameter.AsDouble();
        }
    }
}
