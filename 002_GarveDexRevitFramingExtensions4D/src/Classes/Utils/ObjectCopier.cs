using GarveDex.Utilities.SerializationUtils;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Utils
{
    public static class ObjectCopier
    {
        /// <summary>
        /// A deep copy of the settings by an XML round trip: only what the XML serializer writes is copied.
        /// </summary>
        public static T CloneXML<T>(this T source)
        {
            return Serializer.CloneObjectByXml(source);
        }
    }
}
