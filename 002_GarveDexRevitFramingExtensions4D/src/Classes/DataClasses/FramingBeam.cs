using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    /// A beam that a frame placed, found again by its unique id, with the settings kept for it.
    /// </summary>
    public class FramingBeam : AdditionalSerializableSettingsBase
    {
        public FramingBeam() { }

        public FramingBeam(Element beam, string uid)
        {
            UID = string.IsNullOrEmpty(uid) ? beam?.UniqueId : uid;
        }

        public string UID { get; set; }

        /// <summary>The unique ids of the pieces after the first (the beam itself) where the beam is laid split.</summary>
        public List<string> SplittedBeams { get; set; } = new List<string>();

        public Element GetBeam(Document doc) => string.IsNullOrEmpty(UID) ? null : doc.GetElement(UID);

        /// <summary>The beam is, or is a piece of, the element with the unique id.</summary>
        public bool Holds(string uid) => UID == uid || SplittedBeams?.Contains(uid) == true;

        /// <summary>
        /// The beam and the pieces it was split into, as the document holds them; with <paramref name="onlyValid"/>,
        /// none that the document no longer holds.
        /// </summary>
        public List<Element> GetBeamAndSplittedBeams(Document doc, bool onlyValid)
        {
            var beams = new[] { UID }.Concat(SplittedBeams ?? new List<string>()).Select(x => string.IsNullOrEmpty(x) ? null : doc.GetElement(x));
            return (onlyValid ? beams.Where(x => x != null) : beams).ToList();
        }

        /// <summary>
        /// Deletes the beam and its pieces from the document.
        /// </summary>
        public void RemoveAll(Document doc)
        {
            foreach (var beam in GetBeamAndSplittedBeams(doc, true))
                doc.Delete(beam.Id);
        }

        /// <summary>Keeps the value under the key among the beam's settings, stored with the frame.</summary>
        public void SetSetting(string key, object value) => SetSerializedSetting(key, value);
    }

    /// <summary>
    /// The framing beams placed along one profile curve.
    /// </summary>
    public class FramingBeamsManager
    {
        public List<FramingBeam> FramingBeams { get; set; } = new List<FramingBeam>();

        public FramingBeam Find(string uid) => FramingBeams?.FirstOrDefault(x => x != null && x.Holds(uid));

        public bool IsBeamPresent(string uid) => Find(uid) != null;

        public FramingBeamsManager CloneXML() => ObjectCopier.CloneXML(this);
    }
}
