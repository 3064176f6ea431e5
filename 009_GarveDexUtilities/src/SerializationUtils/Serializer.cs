/*
 * XML and data-contract serialization helpers. Objects can go to and from a product subfolder of
 * the user's application data folder, arbitrary files, or strings. Cloning sends an object through
 * SerializeXml to a string and back through the string DeserializeXml. The XML readers mostly
 * report failure by returning null: for a missing file, blank text, a rejected root element or any
 * exception. DeserializeXmlAndCatchExeption also hands the exception back.
 */
using GarveDex.Utilities.AppDomainUtils;
using GarveDex.Utilities.NumericalUtils;
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace GarveDex.Utilities.SerializationUtils
{
    public static class Serializer
    {
        /// <summary>
        /// Writes the object to ApplicationData\productFolder\subProductFolder\sFileName, creating
        /// missing folders and replacing any existing file.
        /// </summary>
        public static void SerilizeIntoToolAppFolder(
            object oSerializationObject,
            string sFileName,
            string productFolder,
            string subProductFolder)
        {
            string relativeFolder = Path.Combine(productFolder, subProductFolder);
            string folderPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            string toolFolder = Path.Combine(folderPath, relativeFolder);
            if (!Directory.Exists(toolFolder))
            {
                // The relative folder is split on backslashes and each level is created in turn;
                // for product "A" and sub-product "B\C" the path grows to ...\A, then ...\A\B,
                // then ...\A\B\C.
                string[] folderLevels = relativeFolder.Split('\\');
                string path = folderPath;
                for (int index = 0; index <= folderLevels.Length - 1; ++index)
                {
                    path += "\\" + folderLevels[index];
                    if (!Directory.Exists(path))
                        Directory.CreateDirectory(path);
                }
            }
            // Passing deleteExisting as true removes any earlier file before SerializeXml writes
            // the new one.
            string fullPath = GetFullPath(toolFolder, sFileName, true);
            SerializeXml(oSerializationObject, fullPath);
        }

        public static object DeserializeFromToolAppFolder(
            Type oSerializationClass,
            string sFileName,
            string productFolder,
            string subProductFolder)
        {
            // Builds the same folder path as SerilizeIntoToolAppFolder without creating anything;
            // a missing file gives null, otherwise the file-based DeserializeXml runs with its
            // defaults.
            string relativeFolder = Path.Combine(productFolder, subProductFolder);
            string fullPath = GetFullPath(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), relativeFolder), sFileName, false);
            return File.Exists(fullPath) ? Serializer.DeserializeXml(oSerializationClass, fullPath) : null;
        }

        public static string GetFullPath(string folder, string FileName, bool deleteExisting)
        {
            // The file is deleted only when it exists and deleteExisting is true; otherwise the
            // joined path is just returned.
            string path = folder + "\\" + FileName;
            if (File.Exists(path) && deleteExisting)
                InputOutputUtilities.DeleteFile(path);
            return path;
        }

        public static void SerializeXml(object oSerializationObject, string sFileName)
        {
            // The serializer is built for the object's runtime type, so a derived object is
            // written with its own members and root name; a null object throws here.
            XmlSerializer xmlSerializer = new XmlSerializer(oSerializationObject.GetType());
            sFileName = StringUtils.PrepareFileName(sFileName);
            using (FileStream fileStream = new FileStream(sFileName, FileMode.Create))
                xmlSerializer.Serialize(fileStream, oSerializationObject);
        }

        public static void SerializeXMLToFile(
          object oSerializationObject,
          string sFileName,
          System.Xml.Serialization.XmlSerializer serializer)
        {
            sFileName = StringUtils.PrepareFileName(sFileName);
            using (FileStream fileStream = new FileStream(sFileName, FileMode.Create))
                serializer.Serialize(fileStream, oSerializationObject);
        }

        public static string SerializeXmlToString(
          object oSerializationObject,
          System.Xml.Serialization.XmlSerializer serializer)
        {
            // A StringWriter reports UTF-16, so the XML declaration in the returned text says
            // encoding="utf-16", which GenerateStreamFromString strips before the text is re-read.
            using (StringWriter stringWriter = new StringWriter())
            {
                serializer.Serialize(stringWriter, oSerializationObject);
                return stringWriter.GetStringBuilder().ToString();
            }
        }

        public static string SerializeXml(object oSerializationObject)
        {
            XmlSerializer xmlSerializer = new XmlSerializer(oSerializationObject.GetType());
            using (StringWriter stringWriter = new StringWriter())
            {
                xmlSerializer.Serialize(stringWriter, oSerializationObject);
                return stringWriter.GetStringBuilder().ToString();
            }
        }

        public static T CloneObjectByXmlSerialization<T>(this T oSerializationObject) where T : class
        {
            // Serializes with the runtime type, deserializes into that same type with the
            // root-element check, and converts with as, so a failed round trip returns null
            // instead of throwing. Only members that XmlSerializer handles survive the copy.
            return Serializer.DeserializeXml(Serializer.SerializeXml(oSerializationObject), oSerializationObject.GetType(), true) as T;
        }

        /// <summary>
        /// Clones an object by serializing it to XML and back.
        /// </summary>
        /// <param name="T">Object To Clone</param>
        /// <returns>Object Clone</returns>
        public static T CloneObjectByXml<T>(T oSerializationObject)
        {
            // The text is read back as typeof(T) rather than as the runtime type; casting a null
            // result gives null for a reference T and throws for a value type T.
            return (T)Serializer.DeserializeXml(Serializer.SerializeXml(oSerializationObject), typeof(T), true);
        }

        public static object DeserializeXml(Type oSerializationClass, string sFileName,
            bool useFileStreamForDeserializer = false, bool useCanDeserializeToCheck = false)
        {
            try
            {
                sFileName = StringUtils.PrepareFileName(sFileName);

                if (!File.Exists(sFileName))
                {

                    return null;
                }

                object obj = null;
                XmlSerializer xmlSerializer = new XmlSerializer(oSerializationClass);

                // If useFileStreamForDeserializer is set, the file is read straight from a
                // FileStream and the check is skipped even when requested. Otherwise an
                // XmlTextReader is used, preceded by CanDeserializeFile when asked for, and a
                // failed check leaves obj null.
                if (useFileStreamForDeserializer)
                {
                    using (FileStream fileStream = new FileStream(sFileName, FileMode.Open, FileAccess.Read))
                        obj = xmlSerializer.Deserialize(fileStream);
                }
                else if (!useCanDeserializeToCheck || (Serializer.CanDeserializeFile(sFileName, xmlSerializer)))
                {
                    // Setting XmlResolver to null stops the reader from fetching external DTDs or
                    // entities that the file references.
                    using (XmlTextReader xmlTextReader = new XmlTextReader(new StreamReader(sFileName)) { XmlResolver = null })
                        obj = xmlSerializer.Deserialize(xmlTextReader);
                }
                return obj;
            }
            catch (Exception)
            {
            }
            return null;
        }


        /// <summary>
        /// Returns false only when the file opens and its root element is one the serializer
        /// rejects. If opening or reading throws, for example on a locked file, it returns true and
        /// leaves the outcome to the real deserialization.
        /// </summary>
        public static bool CanDeserializeFile(string path, XmlSerializer serializer)
        {
            try
            {
                using (Stream str = new FileStream(path, FileMode.Open,
                    FileAccess.Read))
                {
                    XmlReader reader = XmlReader.Create(str);
                    if (!serializer.CanDeserialize(reader))
                    {
                        reader.Close();
                        str.Close();

                        return false;
                    }
                }
            }
            catch
            {// in case the file is locked, try to deserialize anyway
            }
            return true;
        }

        public static bool CanDeserialize(string s, XmlSerializer serializer)
        {
            try
            {
                using (var str = GenerateStreamFromString(s))
                {
                    XmlReader reader = XmlReader.Create(str);
                    if (!serializer.CanDeserialize(reader))
                    {
                        reader.Close();
                        str.Close();

                        return false;
                    }
                }
            }
            catch
            {// in case the check fails, try to deserialize anyway
            }
            return true;
        }

        public static System.IO.Stream GenerateStreamFromString(string s)
        {
            // The text is rewritten into the stream with StreamWriter's default UTF-8, so a
            // declared encoding such as StringWriter's utf-16 would contradict the actual bytes
            // and make XmlReader fail; removing it lets the reader detect the encoding itself.
            string newS = s.Replace(" encoding=\"utf-16\"", "");
            newS = newS.Replace(" encoding=\"utf-8\"", "");
            System.IO.MemoryStream stream = new System.IO.MemoryStream();
            StreamWriter writer = new StreamWriter(stream);
            writer.Write(newS);
            writer.Flush();
            // The stream is rewound so readers start at the beginning; the caller owns it and must
            // dispose it.
            stream.Position = 0;
            return stream;
        }

        private static string GenerateAssemblyId(Type type)
        {
            // Collects the version id of every module in the type's assembly, sorted, each
            // followed by a comma; two modules give "id1,id2,".
            Module[] modules = type.Assembly.GetModules();
            ArrayList arrayList = new ArrayList();
            for (int index = 0; index < modules.Length; ++index)
                arrayList.Add(modules[index].ModuleVersionId.ToString());
            arrayList.Sort();
            StringBuilder stringBuilder = new StringBuilder();
            for (int index = 0; index < arrayList.Count; ++index)
            {
                stringBuilder.Append(arrayList[index].ToString());
                stringBuilder.Append(",");
            }
            return stringBuilder.ToString();
        }

        public static void AssertCanLoadXmlSerializers(Type type)
        {
            if (type == null)
                throw new ArgumentNullException(nameof(type));
            Assembly assembly = null;
            // Looks up the pregenerated serializer assembly named after the type's assembly plus
            // ".XmlSerializers", with invariant culture and no code base so that loading goes by
            // name. A load failure is rethrown to the caller, and an assembly without
            // XmlSerializerVersionAttribute makes the index below throw.
            AssemblyName name = type.Assembly.GetName(true);
            name.Name += ".XmlSerializers";
            name.CodeBase = null;
            name.CultureInfo = System.Globalization.CultureInfo.InvariantCulture;
            try
            {
                assembly = Assembly.Load(name);
            }
            catch (Exception)
            {
                throw;
            }
            object[] customAttributes = assembly.GetCustomAttributes(typeof(XmlSerializerVersionAttribute), false);

            XmlSerializerVersionAttribute version = (XmlSerializerVersionAttribute)customAttributes[0];
            string assemblyId = Serializer.GenerateAssemblyId(type);
        }
        public static object DeserializeXmlAndCatchExeption(
            Type oSerializationClass,
            string sFileName,
            ref Exception exeption)
        {
            // Mirrors the XmlTextReader path of DeserializeXml without the check, but stores any
            // exception in the ref argument; on success or a missing file that argument is left as
            // it was.
            try
            {
                sFileName = StringUtils.PrepareFileName(sFileName);

                if (!File.Exists(sFileName))
                {

                    return null;
                }

                object obj = null;
                XmlSerializer xmlSerializer = new XmlSerializer(oSerializationClass);

                using (XmlTextReader xmlTextReader = new XmlTextReader(new StreamReader(sFileName)) { XmlResolver = null })
                    obj = xmlSerializer.Deserialize(xmlTextReader);
                return obj;
            }
            catch (Exception ex)
            {
                exeption = ex;
            }
            return null;
        }

        //https://msdn.microsoft.com/en-us/library/ms172873.aspx
        //https://msdn.microsoft.com/en-us/library/ms172831(v=vs.120).aspx
        public static object DeserializeXmlUnchecked(string s, Type oSerializationClass)
        {
            try
            {
                // Deserializes the text without the root-element check; null or whitespace input,
                // or any exception, gives null.
                if (!string.IsNullOrWhiteSpace(s))
                {
                    XmlSerializer xmlSerializer = new XmlSerializer(oSerializationClass);

                    Object result = null;
                    using (StringReader sr = new StringReader(s))
                    {
                        result = xmlSerializer.Deserialize(sr);
                    }
                    return result;
                }
            }
            catch
            { }
            return null;
        }

        public static object DeserializeXml(string s, Type oSerializationClass, bool checkForCanDeserialize=true)
        {
            try
            {
                if (!string.IsNullOrWhiteSpace(s))
                {
                    XmlSerializer xmlSerializer = new XmlSerializer(oSerializationClass);

                    if (checkForCanDeserialize && !CanDeserialize(s, xmlSerializer))
                    {
                        return null;
                    }

                    Object result = null;
                    using (StringReader sr = new StringReader(s))
                    {
                        result = xmlSerializer.Deserialize(sr);
                    }
                    return result;
                }
            }
            catch (Exception)
            { }
            return null;
        }

        public static string DataContractSerializeObject<T>(T objectToSerialize)
        {
            using (var memoryStream = new MemoryStream())
            {
                // PreserveObjectReferences writes ids and references, so shared instances and
                // cycles survive; the graph is capped at 32767 items.
                var serializer = new DataContractSerializerSettings
                {
                    MaxItemsInObjectGraph = 32767,
                    IgnoreExtensionDataObject = false,
                    PreserveObjectReferences = true
                    
                };
                new DataContractSerializer(objectToSerialize.GetType(), serializer).WriteObject(memoryStream, objectToSerialize);
                // WriteObject leaves the stream at its end, so it is rewound before the text is
                // read back.
                memoryStream.Seek(0, SeekOrigin.Begin);
                using (var reader = new StreamReader(memoryStream))
                {
                    return reader.ReadToEnd();
                }
            }
        }

        public static object DeserializeDataContract(string xml, Type toType)
        {
            using (Stream stream = new MemoryStream())
            {
                // The text is stored as UTF-8 bytes and the stream is rewound so ReadObject parses
                // from the start; this serializer uses default settings, unlike
                // DataContractSerializeObject.
                byte[] data = System.Text.Encoding.UTF8.GetBytes(xml);
                stream.Write(data, 0, data.Length);
                stream.Position = 0;
                DataContractSerializer deserializer = new DataContractSerializer(toType);
                return deserializer.ReadObject(stream);
            }
        }
    }
}
