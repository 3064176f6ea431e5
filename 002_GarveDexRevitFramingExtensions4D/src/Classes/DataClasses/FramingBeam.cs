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

        public Element GetBeam(Document doc) => string.IsNullOrEmpty(UID) ? null : doc.GetElement(UID);

        /// <summary>
        /// The beam and the beams it was split into, as the document holds them; with <paramref name="onlyValid"/>,
        /// none that the document no longer holds. The split pieces are made by the engine's plate creators, which
        /// this build does not hold, so the beam stands alone.
        /// </summary>
        public List<Element> GetBeamAndSplittedBeams(Document doc, bool onlyValid)
        {
            var beam = GetBeam(doc);
            return beam == null && onlyValid ? new List<Element>() : new List<Element> { beam };
        }

        /// <summary>
        /// Deletes the beam from the document.
        /// </summary>
        public void RemoveAll(Document doc)
        {
            var beam = GetBeam(doc);
            if (beam != null)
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

        public FramingBeam Find(string uid) => FramingBeams?.FirstOrDefault(x => x != null && x.UID == uid);

        public bool IsBeamPresent(string uid) => Find(uid) != null;

        public FramingBeamsManager CloneXML() => ObjectCopier.CloneXML(this);
    }
}
