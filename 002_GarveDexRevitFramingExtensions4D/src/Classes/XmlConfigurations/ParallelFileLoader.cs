/*
 * Deserializes every top-level .xml file in a folder into T concurrently and returns each object
 * paired with its file path. Provide returns an empty list when the folder is missing or holds no
 * matching files. Files are read in parallel up to a fixed degree. A file that fails to load or
 * yields null is dropped, and the other results keep the order the file list had. One
 * XmlSerializer per type and one shared reader settings object serve all worker threads.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Serialization;
using GarveDex.Common.ValueProviders.Interfaces;
using GarveDex.Repository.Common;
using GarveDex.Utilities.FileUtils;

namespace GarveDex.Revit.FramingExtensions4D.Classes.XmlConfigurations
{
    public class ParallelFileLoader<T> : IProvider<List<DeserializedObjectFromFile<T>>> where T : class
    {
        private readonly string _path;
        private readonly int _maxDegreeOfParallelism;

        /// <summary>
        /// A static field in a generic class exists once per closed type, so each T has its own
        /// dictionary holding just one entry keyed by typeof(T).
        /// </summary>
        private static readonly ConcurrentDictionary<Type, XmlSerializer> SerializerCache = new ConcurrentDictionary<Type, XmlSerializer>();

        /// <summary>
        /// DTDs are prohibited and no resolver is set, so a file with a DTD throws and is skipped
        /// by the per-file catch. CloseInput lets disposing the reader close the stream too.
        /// </summary>
        private static readonly XmlReaderSettings ReaderSettings = new XmlReaderSettings
        {
            IgnoreWhitespace = true,
            IgnoreComments = true,
            IgnoreProcessingInstructions = true,
            DtdProcessing = DtdProcessing.Prohibit,
            XmlResolver = null,
            CloseInput = true
        };

        public ParallelFileLoader(string path, int maxDegreeOfParallelism = 0)
        {
            _path = path;
            // Zero or negative selects the default: on 8 cores Math.Min(4, 8) gives 4, on 2 cores
            // it gives 2.
            _maxDegreeOfParallelism = maxDegreeOfParallelism > 0
                ? maxDegreeOfParallelism
                : Math.Min(4, Environment.ProcessorCount);
        }

        public List<DeserializedObjectFromFile<T>> Provide()
        {
            if (!Directory.Exists(_path))
            {
                return new List<DeserializedObjectFromFile<T>>();
            }

            var files = FileListProvider.GetFilesFiltered(_path, "*.xml", SearchOption.TopDirectoryOnly);
            if (files == null || files.Length == 0)
            {
                return new List<DeserializedObjectFromFile<T>>();
            }

            var serializer = GetSerializer();
            // Each worker writes only its own index, so no locking is needed and file order is
            // kept.
            var results = new DeserializedObjectFromFile<T>[files.Length];

            var options = new ParallelOptions { MaxDegreeOfParallelism = _maxDegreeOfParallelism };
            // Parallel.For blocks until every file has been attempted.
            Parallel.For(0, files.Length, options, i =>
            {
                var file = files[i];

                // An exception for one file leaves its slot null without stopping the other files.
                try
                {
                    // FileShare.Read lets other readers open the file at the same time; the 64 KB
                    // buffer and SequentialScan suit a single forward read.
                    using (var fileStream = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.Read, 64 * 1024, FileOptions.SequentialScan))
                    using (var reader = XmlReader.Create(fileStream, ReaderSettings))
                    {
                        var deserialized = serializer.Deserialize(reader) as T;
                        if (deserialized != null)
                        {
                            results[i] = new DeserializedObjectFromFile<T>(deserialized, file);
                        }
                    }
                }
                catch
                {
                }
            });

            // Null slots are removed here: with five files where the second fails, the list holds
            // four entries in their original order.
            var list = new List<DeserializedObjectFromFile<T>>(files.Length);
            for (var i = 0; i < results.Length; i++)
            {
                if (results[i] != null)
                {
                    list.Add(results[i]);
                }
            }

            return list;
        }

        private static XmlSerializer GetSerializer()
        {
            // GetOrAdd may run the factory twice under a race but stores only one serializer, and
            // XmlSerializer.Deserialize may be called from several threads at once.
            return SerializerCache.GetOrAdd(typeof(T), t => new XmlSerializer(t));
        }
    }
}
