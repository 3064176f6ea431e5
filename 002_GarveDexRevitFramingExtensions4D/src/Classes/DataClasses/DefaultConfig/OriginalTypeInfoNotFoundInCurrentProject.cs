/*
 * Holds the name, family name, UID, width and depth of a type, copied from a CommonTypeInfoBase or
 * SerializedType or passed in directly, and compares itself against either source type by
 * identity.
 */
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;

public class OriginalTypeInfoNotFoundInCurrentProject {
    public string TypeName { get; set; }
    /// <summary>
    /// Unlike the other properties this has no setter, so the family name can only be set by a
    /// constructor.
    /// </summary>
    public string TypeFamilyName { get; }
    public string TypeUID { get; set; }

    public double Width { get; set; }

    public double Depth { get; set; }

    public OriginalTypeInfoNotFoundInCurrentProject(CommonTypeInfoBase commonTypeInfo) {
        TypeName = commonTypeInfo.TypeName;
        TypeFamilyName = commonTypeInfo.TypeFamilyName;
        TypeUID = commonTypeInfo.TypeUID;
        Width = commonTypeInfo.Width;
        Depth = commonTypeInfo.Depth;
    }

    public OriginalTypeInfoNotFoundInCurrentProject(SerializedType commonTypeInfo) {
        TypeName = commonTypeInfo.TypeName;
        TypeFamilyName = commonTypeInfo.TypeFamilyName;
        TypeUID = commonTypeInfo.TypeUID;
        Width = commonTypeInfo.Width;
        Depth = commonTypeInfo.Depth;
    }
    /// <summary>
    /// The family name comes first here, before the type name, which is the reverse of the property
    /// order.
    /// </summary>
    public OriginalTypeInfoNotFoundInCurrentProject(string typeFamilyName, string typeName, string typeUid, double width, double depth) {
        TypeFamilyName = typeFamilyName;
        TypeName = typeName;
        TypeUID = typeUid;
        Width = width;
        Depth = depth;
    }

    /// <summary>
    /// Returns false for null; otherwise matches only on type name, family name and UID with exact
    /// string equality, so Width and Depth are ignored.
    /// </summary>
    public bool IsEqaulTo(CommonTypeInfoBase commonTypeInfo) {
        if (commonTypeInfo is null) return false;
        return commonTypeInfo.TypeName == TypeName && commonTypeInfo.TypeFamilyName == TypeFamilyName && commonTypeInfo.TypeUID == TypeUID;
    }
    /// <summary>
    /// Applies the same null and three-field matching rule to a SerializedType.
    /// </summary>
    public bool IsEqaulTo(SerializedType commonTypeInfo) {
        if (commonTypeInfo is null) return false;
        return commonTypeInfo.TypeName == TypeName && commonTypeInfo.TypeFamilyName == TypeFamilyName && commonTypeInfo.TypeUID == TypeUID;
    }
}
