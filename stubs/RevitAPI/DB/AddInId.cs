// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
using System;

namespace Autodesk.Revit.DB
{
    /// <summary>The id of an add-in, the GUID its manifest gives.</summary>
    public partial class AddInId
    {
        public AddInId(Guid value) { GUID = value; }
        public Guid GUID { get; }
    }
}
