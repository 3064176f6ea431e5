// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
namespace Autodesk.Revit.DB
{
    public partial class FamilyParameter : APIObject
    {
        public FamilyParameter(Definition definition, StorageType storageType)
        {
            Definition = definition;
            StorageType = storageType;
        }

        public Definition Definition { get; }
        public StorageType StorageType { get; }
        public string Formula { get; set; }
        public bool IsDeterminedByFormula => !string.IsNullOrEmpty(Formula);
    }
}
