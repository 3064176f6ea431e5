// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>The types and parameters of a family document (stand-in: the host fills Parameters and Types).</summary>
    public partial class FamilyManager : APIObject
    {
        private readonly List<FamilyType> _types = new List<FamilyType>();
        private readonly List<FamilyParameter> _parameters = new List<FamilyParameter>();

        public IEnumerable<FamilyType> Types => _types.ToList();
        public IEnumerable<FamilyParameter> Parameters => _parameters.ToList();
        public FamilyType CurrentType { get; set; }

        /// <summary>Adds a type, which becomes the current one.</summary>
        public FamilyType NewType(string typeName)
        {
            if (_types.Any(t => t.Name == typeName)) throw new ArgumentException("A type with this name already exists.");
            var type = new FamilyType(typeName);
            _types.Add(type);
            return CurrentType = type;
        }

        public void DeleteCurrentType()
        {
            _types.Remove(CurrentType);
            CurrentType = _types.FirstOrDefault();
        }
    }
}
