namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes
{
    /// <summary>
    /// A type that a configuration names, stored by its family and type names, unique id and size, so that it is
    /// found again in another project.
    /// </summary>
    public partial class SerializedType
    {
        public SerializedType()
        {
        }

        public SerializedType(string typeFamilyName, string typeName, string typeUid, double width, double depth, bool depthByCore)
        {
            TypeFamilyName = typeFamilyName;
            TypeName = typeName;
            TypeUID = typeUid;
            Width = width;
            Depth = depth;
            DepthByCore = depthByCore;
        }

        public string TypeFamilyName { get; set; }

        public string TypeName { get; set; }

        public string TypeUID { get; set; }

        public double Width { get; set; }

        public double Depth { get; set; }

        public bool DepthByCore { get; set; }

        /// <summary>The type as first configured, when the project did not hold it.</summary>
        [System.Xml.Serialization.XmlIgnore]
        public OriginalTypeInfoNotFoundInCurrentProject OriginallyNotFoundInProject { get; set; }
    }
}
