using System;
using System.Collections.Generic;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    /// Two frames are one where they are stored on the same host for the same layer, however often each was read.
    /// </summary>
    public class TotalFrameEqualityComparer : IEqualityComparer<TotalFrame>
    {
        private static readonly TotalFrameEqualityComparer Instance = new TotalFrameEqualityComparer();

        public static TotalFrameEqualityComparer Get() => Instance;

        public bool Equals(TotalFrame x, TotalFrame y)
        {
            if (x == null || y == null)
                return x == y;
            return string.Equals(x.FramingHost?.UniqueId, y.FramingHost?.UniqueId, StringComparison.OrdinalIgnoreCase) &&
                   x.LayerInfo?.Number == y.LayerInfo?.Number;
        }

        public int GetHashCode(TotalFrame obj)
        {
            return (obj.FramingHost?.UniqueId?.ToUpperInvariant().GetHashCode() ?? 0) ^ (obj.LayerInfo?.Number ?? -1);
        }
    }
}
