using Autodesk.Revit.DB;

namespace GarveDex.ElementUtils
{
    /// <summary>
    /// The levels that elements stand on.
    /// </summary>
    public static partial class LevelUtils
    {
        /// <summary>
        /// The level the element stands on; null where it names none.
        /// </summary>
        public static Level GetLevel(this Element element)
        {
            return element.Document?.GetElement(element.LevelId) as Level;
        }

        public static Level Level(this Element element)
        {
            return element.GetLevel();
        }
    }
}
