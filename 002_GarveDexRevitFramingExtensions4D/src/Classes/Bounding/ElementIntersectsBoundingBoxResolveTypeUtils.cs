using System;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Bounding
{
    public static class ElementIntersectsBoundingBoxResolveTypeUtils
    {
        /// <summary>The ways of resolving an element that intersects a box that deleting studs accepts: the defined ones.</summary>
        public static bool IsSupportedEnumForDeleteStud(ElementIntersectsBoundingBoxResolveType type)
            => Enum.IsDefined(typeof(ElementIntersectsBoundingBoxResolveType), type);
    }
}
