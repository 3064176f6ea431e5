using Autodesk.Revit.DB;

namespace GarveDex.ElementUtils
{
    public static partial class ParameterUtilsAc
    {
        public static Parameter GetParameter(this Element element, BuiltInParameter parameter)
        {
            return element.get_Parameter(parameter);
        }

        public static Parameter GetParameter(this Element element, string name)
        {
            return element.LookupParameter(name);
        }

        /// <summary>
        /// Value of the first of the named parameters that the element has; null if it has none of them.
        /// </summary>
        public static object GetValue(this Element element, params string[] names)
        {
            foreach (var name in names)
            {
                var parameter = element.LookupParameter(name);
                if (parameter == null)
                    continue;
                switch (parameter.StorageType)
                {
                    case StorageType.Double: return parameter.AsDouble();
                    case StorageType.Integer: return parameter.AsInteger();
                    case StorageType.String: return parameter.AsString();
                    case StorageType.ElementId: return parameter.AsElementId();
                }
            }
            return null;
        }
    }
}
