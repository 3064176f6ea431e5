// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
using System;

namespace Autodesk.Revit.DB
{
    /// <summary>An identifier of a spec, unit or group: a type id string ("autodesk.spec.aec:length-2.0.0" and the like).</summary>
    public partial class ForgeTypeId : IEquatable<ForgeTypeId>
    {
        public ForgeTypeId() : this("") { }
        public ForgeTypeId(string typeId) { TypeId = typeId ?? ""; }

        public string TypeId { get; }
        public bool Empty() => TypeId.Length == 0;

        public bool Equals(ForgeTypeId other) => !(other is null) && other.TypeId == TypeId;
        public override bool Equals(object obj) => Equals(obj as ForgeTypeId);
        public override int GetHashCode() => TypeId.GetHashCode();
        public override string ToString() => TypeId;

        public static bool operator ==(ForgeTypeId a, ForgeTypeId b) => a is null ? b is null : a.Equals(b);
        public static bool operator !=(ForgeTypeId a, ForgeTypeId b) => !(a == b);
    }
}
