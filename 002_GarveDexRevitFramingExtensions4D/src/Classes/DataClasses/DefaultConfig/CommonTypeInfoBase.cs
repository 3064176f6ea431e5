using System.Linq;
using Autodesk.Revit.DB;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    /// <summary>
    /// The type of a group of framing elements in a configuration: its family and type names, unique id and size.
    /// The group's name prefixes the names of its rule parameters (e.g. "CommonTypeInfoBaseruleBeamType").
    /// </summary>
    public class CommonTypeInfoBase
    {
        public string GroupName { get; set; } = nameof(CommonTypeInfoBase);

        public string TypeFamilyName { get; set; }

        public string TypeName { get; set; }

        public string TypeUID { get; set; }

        public double Width { get; set; }

        public double Depth { get; set; }

        /// <summary>The type as first configured, when the project did not hold it.</summary>
        [System.Xml.Serialization.XmlIgnore]
        public OriginalTypeInfoNotFoundInCurrentProject OriginallyNotFoundInProject { get; set; }

        /// <summary>Whether the dialog's last check found the type in the project.</summary>
        [System.Xml.Serialization.XmlIgnore]
        public bool IsTypeFoundInCurrentProject { get; set; }

        /// <summary>
        /// The type in the document: found by its unique id, else by family and type name; null when the document
        /// doesn't hold it.
        /// </summary>
        public FamilySymbol GetDefaultSymbol(Document doc, double layerWidth)
        {
            if (!string.IsNullOrEmpty(TypeUID) && doc.GetElement(TypeUID) is FamilySymbol symbol)
                return symbol;

            return new FilteredElementCollector(doc).OfClass(typeof(FamilySymbol)).Cast<FamilySymbol>()
                .FirstOrDefault(x => x.Name == TypeName && x.FamilyName == TypeFamilyName);
        }

        /// <summary>The framing type of the group in the document (as <see cref="GetDefaultSymbol"/> finds it).</summary>
        public FamilySymbol GetFramingSymbol(Document doc, double layerWidth) => GetDefaultSymbol(doc, layerWidth);

        /// <summary>The unique id of the type the user chose in place of a missing one (its report line is then fixed).</summary>
        [System.Xml.Serialization.XmlIgnore]
        public string FixedByUserSelection { get; set; }
    }
}
