using Autodesk.Revit.DB;

namespace GarveDex.Revit.FramingExtensions4D.FrameHost.HostObjAttributes
{
    /// <summary>
    /// A host type (wall, floor, roof type) as settings store and lists show it: its unique id and its names.
    /// </summary>
    public class HostObjAttributesInfoBase
    {
        public HostObjAttributesInfoBase()
        {
        }

        public HostObjAttributesInfoBase(Autodesk.Revit.DB.HostObjAttributes hostType)
        {
            Guid = hostType.UniqueId;
            FamilyName = hostType.FamilyName;
            TypeName = hostType.Name;
        }

        /// <summary>The type's unique id.</summary>
        public string Guid { get; set; }

        public string FamilyName { get; set; }

        public string TypeName { get; set; }

        public string FamilyAndTypeName => $"{FamilyName}: {TypeName}";

        /// <summary>The same type: by its unique id, or, from another project, by its family and type names.</summary>
        public bool IsEqual(string guid, string familyName, string typeName)
            => Guid == guid || (FamilyName == familyName && TypeName == typeName);
    }
}
