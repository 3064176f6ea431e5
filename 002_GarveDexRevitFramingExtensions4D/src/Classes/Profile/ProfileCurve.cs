using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using GarveDex.Wpf.Extensions.EventsHandlers.WeakAction;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Profile
{
    /// <summary>
    /// A curve of a frame's profile and the framing beams placed along it.
    /// </summary>
    public class ProfileCurve
    {
        private Curve _curve;

        public ProfileCurve() { }

        public ProfileCurve(Curve curve)
        {
            _curve = curve;
        }

        public FramingBeamsManager FramingBeamsMngr { get; set; } = new FramingBeamsManager();

        public Curve GetCurve() => _curve;

        public Line GetLine() => _curve as Line;

        public void SetCurve(Curve curve) => _curve = curve;

        public XYZ GetStartPoint() => _curve.GetEndPoint(0);

        public XYZ GetEndPoint() => _curve.GetEndPoint(1);

        /// <summary>
        /// The unit vector from the curve's start to its end.
        /// </summary>
        public XYZ GetVector() => (GetEndPoint() - GetStartPoint()).Normalize();

        public double GetLength() => _curve.Length;

        /// <summary>
        /// The curve moved by <paramref name="offset"/> along <paramref name="pushVector"/>.
        /// </summary>
        public Curve GetCurvePushed(XYZ pushVector, double offset)
        {
            return _curve.CreateTransformed(Transform.CreateTranslation(pushVector.Normalize().Multiply(offset)));
        }

        public bool HasFramingBeams() => FramingBeamsMngr?.FramingBeams != null && FramingBeamsMngr.FramingBeams.Count > 0;

        public bool IsBeamPresent(string uid) => FramingBeamsMngr != null && FramingBeamsMngr.IsBeamPresent(uid);

        public WeakFunc<string, bool> GetBeamExistInFramePredicate() => new WeakFunc<string, bool>(IsBeamPresent, true);

        /// <summary>
        /// Deletes the curve's beams from the document and forgets them.
        /// </summary>
        public void RemoveAllBeams(Document doc)
        {
            if (!HasFramingBeams())
                return;
            FramingBeamsMngr.FramingBeams.ForEach(x => x?.RemoveAll(doc));
            FramingBeamsMngr.FramingBeams.Clear();
        }

        /// <summary>
        /// The beams of the curve; <paramref name="onlyValid"/> skips those the document no longer holds.
        /// </summary>
        public List<FamilyInstance> GetAllBeams(Document doc, bool onlyValid)
        {
            if (!HasFramingBeams())
                return new List<FamilyInstance>();
            var beams = FramingBeamsMngr.FramingBeams.Select(x => x?.GetBeam(doc) as FamilyInstance);
            return (onlyValid ? beams.Where(x => x != null) : beams).ToList();
        }
    }
}
