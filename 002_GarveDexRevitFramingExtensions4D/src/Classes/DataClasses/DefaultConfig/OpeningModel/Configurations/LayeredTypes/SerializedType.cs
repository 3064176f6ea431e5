namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes
{
    /// <summary>
    /// A type that a configuration names, stored by its family and type names, unique id and size, so that it is
    /// found again in another project (the type info of a group, with whether its depth follows the layer's core).
    /// </summary>
    public partial class SerializedType : CommonTypeInfoBase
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

        public bool DepthByCore { get; set; }
    }
}
