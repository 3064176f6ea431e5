using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using GarveDex.ElementExtentions.StorageClasses;

namespace GarveDex.Revit.Extentions.Common.Serializations.RuleParameters
{
    /// <summary>
    /// One setting of a rule as the settings forms show and store it: its name, caption and value as text, the type of
    /// value it holds, and the choices it offers.
    /// </summary>
    public class RuleParameter
    {
        public string Name { get; set; }

        public string Caption { get; set; }

        public string Group { get; set; }

        public string ValueString { get; set; }

        /// <summary>The value in the API's internal units, for a parameter that holds a measure.</summary>
        public double ValueDouble { get; set; }

        /// <summary>The spec of a measured value (length, angle).</summary>
        [XmlIgnore]
        public ForgeTypeId UnitType { get; set; }

        public string Format { get; set; }

        public bool ReadOnly { get; set; }

        public string ToolTipDescription { get; set; }

        public List<KeyValue> KeyValues { get; set; }

        [XmlIgnore]
        public Type DataType { get; set; }

        /// <summary>The name of DataType, which is what is stored.</summary>
        public string DataTypeString { get; set; }
    }
}
