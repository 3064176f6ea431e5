// Stand-in for Prism: this project's files import these namespaces (Prism, Prism.Commands, Prism.Regions)
// but call nothing in them; an empty internal type in each lets the imports resolve.
namespace Prism { internal static class NamespaceMarker { } }
namespace Prism.Commands { internal static class NamespaceMarker { } }
namespace Prism.Regions { internal static class NamespaceMarker { } }
