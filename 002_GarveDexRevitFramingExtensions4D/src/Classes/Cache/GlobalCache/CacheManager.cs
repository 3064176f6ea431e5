using System;
using System.Collections.Generic;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Cache.GlobalCache
{
    /// <summary>
    /// Values that the framing computes once and reuses, by key, until they are removed or set anew.
    /// </summary>
    public static class CacheManager
    {
        private static readonly Dictionary<string, object> Values = new Dictionary<string, object>();

        /// <summary>
        /// The cached value of <paramref name="key"/>; where none is cached, <paramref name="create"/> makes it and it is kept.
        /// </summary>
        public static T Get<T>(string key, Func<T> create)
        {
            if (Values.TryGetValue(key, out var value) && value is T cached)
                return cached;
            var created = create();
            Values[key] = created;
            return created;
        }

        /// <summary>
        /// The cached value of type <typeparamref name="T"/>, kept under the name of the type.
        /// </summary>
        public static T Get<T>(Func<T> create)
        {
            return Get(typeof(T).FullName, create);
        }

        /// <summary>
        /// The cached value of type <typeparamref name="T"/>; default where none is cached.
        /// </summary>
        public static T Get<T>()
        {
            return Values.TryGetValue(typeof(T).FullName, out var value) && value is T cached ? cached : default;
        }

        public static void Remove<T>()
        {
            Remove(typeof(T).FullName);
        }

        public static void Set(string key, object value)
        {
            Values[key] = value;
        }

        public static bool IsSet(string key)
        {
            return Values.ContainsKey(key);
        }

        public static void Remove(string key)
        {
            Values.Remove(key);
        }
    }

    /// <summary>
    /// Keys of the workshop drawing values in the cache.
    /// </summary>
    public static class WorkshopCache
    {
        public const string AllViewTemplatesKey = "AllViewTemplates";
        public const string AllTitleBlockSymbolsKey = "AllTitleBlockSymbols";
    }
}
