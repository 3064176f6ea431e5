// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
using System.Collections.Generic;

namespace Autodesk.Revit.DB.Structure
{
    /// <summary>Stand-in helper: how a rebar set shows in each view (presentation mode, unobscured).</summary>
    internal sealed class RebarViewSettings
    {
        internal readonly Dictionary<View, RebarPresentationMode> PresentationModes = new Dictionary<View, RebarPresentationMode>();
        internal readonly HashSet<View> UnobscuredIn = new HashSet<View>();

        /// <summary>A presentation mode applies to sets of more than one bar seen in a view.</summary>
        internal static bool CanApply(View view, RebarLayoutRule layoutRule) => view != null && layoutRule != RebarLayoutRule.Single;

        internal void SetUnobscured(View view, bool unobscured)
        {
            if (unobscured) UnobscuredIn.Add(view); else UnobscuredIn.Remove(view);
        }

        internal readonly HashSet<View> SolidIn = new HashSet<View>();

        internal void SetSolid(View view, bool solid)
        {
            if (solid) SolidIn.Add(view); else SolidIn.Remove(view);
        }
    }
}
