// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public partial class DefinitionGroups : APIObject, IEnumerable
    {
        private readonly List<DefinitionGroup> _groups = new List<DefinitionGroup>();

        public DefinitionGroup Create(string name)
        {
            var group = new DefinitionGroup(name);
            _groups.Add(group);
            return group;
        }

        public IEnumerator GetEnumerator() => _groups.GetEnumerator();
    }
}
