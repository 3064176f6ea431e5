// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
using System;

namespace Autodesk.Revit.DB
{
    public class UpdaterId
    {
        public UpdaterId(AddInId addInId, Guid guid)
        {
            AddInId = addInId;
            Guid = guid;
        }

        internal AddInId AddInId { get; }
        internal Guid Guid { get; }

        public override bool Equals(object obj) => obj is UpdaterId other && other.Guid == Guid && other.AddInId.GUID == AddInId.GUID;
        public override int GetHashCode() => Guid.GetHashCode();
    }
}
