// Stand-in for the XAML behaviors library: this project's files import these namespaces but call nothing in
// them; an empty internal type in each lets the imports resolve.
namespace Microsoft.Xaml.Behaviors.Core { internal static class NamespaceMarker { } }
namespace Microsoft.Xaml.Behaviors.Layout { internal static class NamespaceMarker { } }
