using Autodesk.Revit.DB;

namespace GarveDex.Revit.FramingExtensions4D.Classes.StartUp
{
    /// <summary>
    /// What a framing tool's command sets before it runs and clears after: the document it works on and the framing
    /// type of its product.
    /// </summary>
    public static class FramingToolIdentity
    {
        public static void SetStaticFields(Document doc, string framingType)
        {
            GLOBAL_SETTINGS.DocumentStatic = doc;
            GLOBAL_STATE.FramingType = framingType;
        }

        public static void UnSetStaticFields()
        {
            GLOBAL_SETTINGS.DocumentStatic = null;
            GLOBAL_STATE.FramingType = null;
        }
    }
}
