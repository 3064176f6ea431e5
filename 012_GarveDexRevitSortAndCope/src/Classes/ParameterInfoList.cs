using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace GarveDex.Revit.SortAndCope.Classes
{
    /// <summary>
    /// Parameters of elements, by name, with the value each had when it was added.
    /// </summary>
    public class ParameterInfoList
    {
        public List<ParameterInfo> Parameters = new List<ParameterInfo>();

        public void AddParameter(Element element, string name, double value)
        {
            Parameters.Add(new ParameterInfo { Element = element, Name = name, Value = value });
        }
    }

    public class ParameterInfo
    {
        public Element Element;
        public string Name;
        public double Value;

        public void SetValue(double value)
        {
            if (Name != null)
                Element.LookupParameter(Name)?.Set(value);
        }
    }
}
