// Stand-in for HelixToolkit: this project's files import HelixToolkit.Core but call nothing in it; an empty
// internal type lets the import resolve.
namespace HelixToolkit.Core { internal static class NamespaceMarker { } }
