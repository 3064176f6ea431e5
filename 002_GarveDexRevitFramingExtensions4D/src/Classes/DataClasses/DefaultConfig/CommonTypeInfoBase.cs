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
    }
}
