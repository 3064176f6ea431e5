/*
 * Finds a text by key in an assembly's embedded string tables, building that assembly's list of
 * ResourceManagers on its first lookup and reusing it after. Tables whose names end in
 * "MuiResource.resources" are tried before those under ".Resources.ML.", and the first one that
 * holds the key wins.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Resources;

namespace Ac.Mui.Resources
{
    /// <summary>
    /// The Mui resources of an assembly: its embedded "*.MuiResource" string tables and its "ML" ones
    /// (Resources.ML.*), searched in that order.
    /// </summary>
    internal static class MuiResources
    {
        /// <summary>
        /// One list per assembly, guarded by locking this dictionary; lists are only added, so a
        /// table is found only if it was embedded when the list was built.
        /// </summary>
        private static readonly Dictionary<Assembly, List<ResourceManager>> Managers = new Dictionary<Assembly, List<ResourceManager>>();

        internal static string Find(Assembly assembly, string key, CultureInfo culture, bool ignoreCase)
        {
            if (assembly == null || string.IsNullOrEmpty(key))
            {
                return null;
            }
            foreach (var manager in GetManagers(assembly))
            {
                // IgnoreCase is set on the shared manager before each lookup, because one manager
                // serves callers asking both with and without case sensitivity.
                manager.IgnoreCase = ignoreCase;
                var text = manager.GetString(key, culture);
                if (text != null)
                {
                    return text;
                }
            }
            return null;
        }

        private static List<ResourceManager> GetManagers(Assembly assembly)
        {
            lock (Managers)
            {
                if (!Managers.TryGetValue(assembly, out var managers))
                {
                    const string extension = ".resources";
                    // A dynamic assembly is given no tables, so every lookup in it returns null.
                    var names = assembly.IsDynamic ? new string[0] : assembly.GetManifestResourceNames();
                    // ResourceManager takes the base name without ".resources", so
                    // "A.Texts.MuiResource.resources" becomes "A.Texts.MuiResource". A name that
                    // matches both filters is listed twice.
                    managers = names.Where(n => n.EndsWith("MuiResource" + extension))
                        .Concat(names.Where(n => n.Contains(".Resources.ML.") && n.EndsWith(extension)))
                        .Select(n => new ResourceManager(n.Substring(0, n.Length - extension.Length), assembly))
                        .ToList();
                    Managers[assembly] = managers;
                }
                return managers;
            }
        }
    }
}
