// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public partial class FamilyInstance
    {
        /// <summary>The references of the family's planes of the type; the stand-in's families define none.</summary>
        public IList<Reference> GetReferences(FamilyInstanceReferenceType referenceType) => new List<Reference>();
    }
}
