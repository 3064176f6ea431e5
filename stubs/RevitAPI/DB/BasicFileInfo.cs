// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
using System;

namespace Autodesk.Revit.DB
{
    /// <summary>What is known of a model file without opening it (reading files is Revit's: the host makes it).</summary>
    public partial class BasicFileInfo
    {
        public BasicFileInfo(DocumentVersion documentVersion) { _version = documentVersion; }

        private readonly DocumentVersion _version;
        public DocumentVersion GetDocumentVersion() => _version;
    }

    /// <summary>The version of a saved model: the GUID of its last save and how often it was saved.</summary>
    public partial class DocumentVersion
    {
        public DocumentVersion(Guid versionGuid, int numberOfSaves)
        {
            VersionGUID = versionGuid;
            NumberOfSaves = numberOfSaves;
        }

        public Guid VersionGUID { get; }
        public int NumberOfSaves { get; }
        public override string ToString() => VersionGUID + ":" + NumberOfSaves;
    }
}
