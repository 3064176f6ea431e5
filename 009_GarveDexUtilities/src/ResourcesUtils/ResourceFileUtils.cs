/*
 * Reads every entry of the .resx file named by the extended string into a dictionary keyed by each
 * entry's key text. A repeated key keeps the last value through the indexer assignment. Any
 * failure, such as a missing or malformed file, is written to Trace as an error, and null is
 * returned instead of a dictionary.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Resources;

namespace GarveDex.Utilities.ResourcesUtils
{
    public static class ResourceFileUtils
    {
        /// <summary>
        /// https://stackoverflow.com/questions/1229730/get-a-collection-of-entries-from-a-resource-file-in-c-sharp
        /// </summary>
        /// <returns></returns>
        public static Dictionary<string, Object> GetResources(this string resourceFilePath)
        {
            try
            {
                Dictionary<string, Object> ret = new Dictionary<string, Object>();
                using (ResXResourceReader resourceReader = new ResXResourceReader(resourceFilePath))
                {
                    foreach (System.Collections.DictionaryEntry item in resourceReader)
                    {
                        ret[item.Key.ToString()] = item.Value;
                    }
                }
                return ret;
            }
            catch (System.Exception ex)
            {
                Trace.TraceError(ex.ToString());
            }

            return null;
        }
    }
}
