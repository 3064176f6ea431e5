using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Assembly
{
    /// <summary>
    /// The name of an assembly to create and its members.
    /// </summary>
    public class NameElementList
    {
        public NameElementList(string name, List<Element> elements)
        {
            Name = name;
            Elements = elements;
        }

        public string Name { get; }

        public List<Element> Elements { get; }
    }
}
