// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    /// <summary>A type of a family document: a value for each family parameter.</summary>
    public partial class FamilyType : APIObject
    {
        private readonly Dictionary<FamilyParameter, object> _values = new Dictionary<FamilyParameter, object>();

        public FamilyType(string name) { Name = name; }

        public string Name { get; }
        public bool HasValue(FamilyParameter parameter) => _values.ContainsKey(parameter);
    }
}
