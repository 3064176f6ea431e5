// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
using System;

namespace Autodesk.Revit.DB
{
    /// <summary>The definition of a shared parameter, known by its GUID.</summary>
    public partial class ExternalDefinition : Definition
    {
        public ExternalDefinition(string name, Guid guid, ForgeTypeId dataType = null) : base(name, dataType) { GUID = guid; }
        public Guid GUID { get; }
    }
}
