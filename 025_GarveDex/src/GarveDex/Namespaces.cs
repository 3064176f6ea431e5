// Namespaces that this program's files import but whose types those files do not use; an empty internal type in
// each lets the imports resolve.
namespace GarveDex.Common.Collections { internal static class NamespaceMarker { } }
namespace GarveDex.Common.Filtering.Revit { internal static class NamespaceMarker { } }
namespace GarveDex.Common.HelperFunctions { internal static class NamespaceMarker { } }
namespace GarveDex.Common.Helpers { internal static class NamespaceMarker { } }
namespace GarveDex.Common.Providers { internal static class NamespaceMarker { } }
namespace GarveDex.Common.UI.MVVM { internal static class NamespaceMarker { } }
namespace GarveDex.Common.ValueProviders { internal static class NamespaceMarker { } }
namespace GarveDex.Common.Wpf.Utilities { internal static class NamespaceMarker { } }
namespace GarveDex.GlobalConstants.ApplicationConstants { internal static class NamespaceMarker { } }
namespace GarveDex.Repository.Data.Xml.Interfaces { internal static class NamespaceMarker { } }
namespace GarveDex.Utilities.ApplicationUtils { internal static class NamespaceMarker { } }
namespace GarveDex.Utilities.GraphicsUtils { internal static class NamespaceMarker { } }
namespace GarveDex.Wpf.Common.Color { internal static class NamespaceMarker { } }
namespace GarveDex.Wpf.Common.Converters { internal static class NamespaceMarker { } }
namespace GarveDex.Wpf.Common.HelperFunctions { internal static class NamespaceMarker { } }
namespace GarveDex.Wpf.Common.VisualBase.WindowsDecoration { internal static class NamespaceMarker { } }
namespace GarveDex.Wpf.Common.VisualBase.WindowsDecoration.AcWindow { internal static class NamespaceMarker { } }
namespace GarveDex.Wpf.Controls.Windows { internal static class NamespaceMarker { } }
namespace GarveDex.Wpf.Styles.PWGridControls { internal static class NamespaceMarker { } }
