using Autodesk.Revit.DB;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes
{
    /// <summary>
    /// A type that a configuration names, stored by its family and type names, unique id and size, so that it is
    /// found again in another project (the type info of a group, with whether its depth follows the layer's core).
    /// </summary>
    public class SerializedType : CommonTypeInfoBase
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

        /// <summary>
        /// Finds the stored type in the document (by its unique id, else, with searchByName, by family and type name)
        /// and takes its current unique id and names; with clearIfMissing a type the document doesn't hold loses its id.
        /// </summary>
        public void UpdateTypeInfo(Document doc, bool searchByName, bool clearIfMissing)
        {
            var symbol = searchByName ? GetDefaultSymbol(doc, Width) : string.IsNullOrEmpty(TypeUID) ? null : doc.GetElement(TypeUID) as FamilySymbol;
            if (symbol == null)
            {
                if (clearIfMissing)
                    TypeUID = null;
                return;
            }

            TypeUID = symbol.UniqueId;
            TypeName = symbol.Name;
            TypeFamilyName = symbol.FamilyName;
        }
    }
}
