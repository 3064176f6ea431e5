/*
 * Gathers the curves bounding one opening in a set, so adding an equal curve again has no effect;
 * Curves returns a new read-only copy on each call.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using System.Linq;
using System.Collections.ObjectModel;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Parts
{
    public class PartOpening
    {
        private readonly ISet<Curve> _curves = new HashSet<Curve>();

        public IReadOnlyCollection<Curve> Curves =>
            new ReadOnlyCollection<Curve>(_curves.ToList());

        public void AddCurve(Curve curve)
        {
            _curves.Add(curve);
        }
    }
}
