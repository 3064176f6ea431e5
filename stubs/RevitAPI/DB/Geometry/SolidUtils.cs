// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public static class SolidUtils
    {
        /// <summary>Stand-in: telling a solid's separate volumes apart is Revit's kernel's work; the solid comes back whole.</summary>
        public static IList<Solid> SplitVolumes(Solid solid) =>
            new List<Solid> { solid ?? throw new ArgumentNullException(nameof(solid)) };

        public static Solid CreateTransformed(Solid solid, Transform transform) => solid.Transformed(transform);
    }
}
