using System.Collections.Generic;

namespace Ac.Products
{
    /// <summary>
    /// A program of a package (an add-in), known by its id.
    /// </summary>
    public class Component
    {
        public ComponentDefinition Definition { get; } = new ComponentDefinition();
        public string DisplayName { get; set; }
        public string DisplayVersion { get; set; }
        public Parameters Parameters { get; } = new Parameters();
    }

    public class ComponentDefinition
    {
        public string Id { get; set; }
    }

    public class Components : List<Component>
    {
        public Component GetComponent(string id)
        {
            return Find(x => x.Definition.Id == id);
        }
    }
}
