// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
using System.Collections.Generic;

namespace Autodesk.Revit.DB.Structure
{
    internal sealed partial class RebarViewSettings
    {
        internal readonly HashSet<View> SolidIn = new HashSet<View>();

        internal void SetSolid(View view, bool solid)
        {
            if (solid) SolidIn.Add(view); else SolidIn.Remove(view);
        }
    }
}
