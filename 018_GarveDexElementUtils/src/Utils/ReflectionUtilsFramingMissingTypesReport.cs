/*
 * Walks an object graph by reflection and collects each reachable object assignable to T, starting
 * from FindProperties(obj, 0). For each object it reads the cached readable properties and, only
 * for types whose assembly-qualified name starts with "Ac." and at depth 7 or less, selected
 * non-public fields. It recurses into their values, expanding IList values item by item. A
 * per-instance reference-identity set stops revisits and cycles, depth is capped at 20, and the
 * member lists are computed once per type in a static cache.
 */
using Autodesk.Revit.DB;

using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace GarveDex.ElementUtils.Utils
{
    /// <summary>
    /// Instances keep _visited and _found between calls, so each walk needs a new instance, as
    /// FindPropertiesOfType creates.
    /// </summary>
    public class ReflectionUtilsFramingMissingTypesReport<T> where T : class
    {
        /// <summary>
        /// Uses reference identity, so objects that override Equals still count as separate. A
        /// value-type member is boxed anew on each read and so is never found here, leaving only
        /// the depth cap to bound it.
        /// </summary>
        private readonly HashSet<object> _visited =
            new HashSet<object>(ReferenceEqualityComparer.Instance);

        /// <summary>
        /// Each reference appears at most once, because an object is added to _visited before it
        /// can be collected.
        /// </summary>
        public List<T> _found = new List<T>();

        /// <summary>
        /// An object reached at a depth above 20 is ignored completely, including the check against
        /// T.
        /// </summary>
        private const int MaxDepth = 20;
        /// <summary>
        /// Fields are read only for objects at depth 0 to 7, while properties are read up to
        /// MaxDepth.
        /// </summary>
        private const int FieldDepthLimit = 7;

        // Cache por tipo: propiedades legibles + campos Ac.* (solo si aplica).
        // Se computa una sola vez por tipo.
        private readonly struct TypeMetadata
        {
            public readonly PropertyInfo[] Properties;
            public readonly FieldInfo[] Fields;
            public readonly bool IsAcType;             // AssemblyQualifiedName empieza por "Ac."

            public TypeMetadata(PropertyInfo[] properties, FieldInfo[] fields, bool isAcType)
            {
                Properties = properties;
                Fields = fields;
                IsAcType = isAcType;
            }
        }

        /// <summary>
        /// Static in a generic class, so each closed type
        /// ReflectionUtilsFramingMissingTypesReport&lt;T&gt; has its own cache, shared by its
        /// instances and threads.
        /// </summary>
        private static readonly ConcurrentDictionary<Type, TypeMetadata> s_typeMetadataCache =
            new ConcurrentDictionary<Type, TypeMetadata>();

        /// <summary>
        /// Builds a separate walker for T0. If an exception escapes, it returns the objects found
        /// before the failure.
        /// </summary>
        public static List<T0> FindPropertiesOfType<T0>(object obj) where T0 : class
        {
            ReflectionUtilsFramingMissingTypesReport<T0> rut = new ReflectionUtilsFramingMissingTypesReport<T0>();
            try
            {
                rut.FindProperties(obj, 0);
                return rut._found;
            }
            catch
            {
            }
            return rut._found;
        }

        public void FindProperties(object obj, int counter)
        {
            if (!TryBeginProcessing(obj, counter, out TypeMetadata metadata))
            {
                return;
            }

            ProcessProperties(obj, metadata.Properties, counter);

            if (metadata.IsAcType && counter <= FieldDepthLimit && metadata.Fields.Length > 0)
            {
                ProcessFields(obj, metadata.Fields, counter);
            }
        }

        /// <summary>
        /// Hace el trabajo comun de validacion + colecta de T + resolucion de metadata en cache.
        /// Devuelve false si no se debe procesar este objeto.
        /// </summary>
        private bool TryBeginProcessing(object obj, int counter, out TypeMetadata metadata)
        {
            // T is checked before the namespace and primitive exclusions, so an object from an
            // excluded namespace, or a string, can still be collected; only its members are not
            // walked. ElementId values are rejected before that check.
            metadata = default;

            if (counter > MaxDepth || obj == null || obj is ElementId)
            {
                return false;
            }

            if (!_visited.Add(obj))
            {
                return false;
            }

            if (obj is T t)
            {
                _found.Add(t);
            }

            Type type = obj.GetType();
            if (IsExcludedNamespace(type.Namespace))
            {
                return false;
            }

            if (type.IsPrimitive || type == typeof(string))
            {
                return false;
            }

            // GetOrAdd may run CreateMetadata more than once for a type under concurrent calls,
            // but each run yields equal member lists.
            metadata = s_typeMetadataCache.GetOrAdd(type, CreateMetadata);
            return true;
        }

        private static TypeMetadata CreateMetadata(Type type)
        {
            // The test uses the assembly-qualified name, which begins with the namespace-qualified
            // type name, so in practice this matches types in namespaces starting with "Ac.".
            bool isAcType = type.AssemblyQualifiedName != null
                         && type.AssemblyQualifiedName.StartsWith("Ac.", StringComparison.Ordinal);

            PropertyInfo[] properties = CollectProperties(type);
            FieldInfo[] fields = isAcType ? CollectFields(type) : Array.Empty<FieldInfo>();

            return new TypeMetadata(properties, fields, isAcType);
        }

        private static PropertyInfo[] CollectProperties(Type type)
        {
            PropertyInfo[] allProperties = type.GetProperties(
                BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (allProperties == null || allProperties.Length == 0)
            {
                return Array.Empty<PropertyInfo>();
            }

            // Pre-filtrado: excluimos las propiedades que no se deben recorrer,
            // para evitar comprobarlas en cada instancia.
            var list = new List<PropertyInfo>(allProperties.Length);
            foreach (PropertyInfo p in allProperties)
            {
                if (!p.CanRead) continue;
                if (p.GetIndexParameters().Length != 0) continue; // indexadores -> necesitan params
                if (p.Name == "AllAvailableConfigurations") continue;

                Type pt = p.PropertyType;
                if (pt.IsPrimitive || pt == typeof(string)) continue;

                // IDictionary: no se recorren
                if (typeof(IDictionary).IsAssignableFrom(pt)) continue;

                list.Add(p);
            }

            if (list.Count == 0)
            {
                return Array.Empty<PropertyInfo>();
            }

            return list.ToArray();
        }

        /// <summary>
        /// Keeps non-public instance fields whose type is itself "Ac."-qualified and whose name or
        /// full name matches one of three markers. Any other field of an "Ac." type is never read.
        /// </summary>
        private static FieldInfo[] CollectFields(Type type)
        {
            FieldInfo[] allFields = type.GetFields(
                BindingFlags.Instance | BindingFlags.NonPublic);
            if (allFields == null || allFields.Length == 0)
            {
                return Array.Empty<FieldInfo>();
            }

            var list = new List<FieldInfo>(allFields.Length);
            foreach (FieldInfo f in allFields)
            {
                Type ft = f.FieldType;
                string? fieldTypeQualified = ft.AssemblyQualifiedName;
                if (string.IsNullOrEmpty(fieldTypeQualified)) continue;
                if (!fieldTypeQualified.StartsWith("Ac.", StringComparison.Ordinal)) continue;

                string ftName = ft.Name;
                string ftString = ft.ToString();
                if (!(ftName.Contains("CommonTypeInfoBaseVM") ||
                      ftString.Contains(".LayeredTypes") ||
                      ftString.Contains("OriginalTypeInfoNotFoundInCurrentProject")))
                {
                    continue;
                }

                if (ft.IsPrimitive || ft == typeof(string)) continue; // redundante pero seguro
                if (f.IsPublic) continue;

                list.Add(f);
            }

            if (list.Count == 0)
            {
                return Array.Empty<FieldInfo>();
            }

            return list.ToArray();
        }

        /// <summary>
        /// A getter that throws skips only that property. Child values are walked at counter + 1.
        /// </summary>
        private void ProcessProperties(object obj, PropertyInfo[] properties, int counter)
        {
            if (properties == null || properties.Length == 0)
            {
                return;
            }

            int next = counter + 1;
            foreach (PropertyInfo p in properties)
            {
                object? value;
                try
                {
                    value = p.GetValue(obj, null);
                }
                catch
                {
                    continue;
                }

                if (value == null) continue;

                ProcessMemberValue(value, next);
            }
        }

        /// <summary>
        /// Same pattern as ProcessProperties, applied to the cached fields.
        /// </summary>
        private void ProcessFields(object obj, FieldInfo[] fields, int counter)
        {
            if (fields == null || fields.Length == 0)
            {
                return;
            }

            int next = counter + 1;
            foreach (FieldInfo f in fields)
            {
                object? value;
                try
                {
                    value = f.GetValue(obj);
                }
                catch
                {
                    continue;
                }

                if (value == null) continue;

                ProcessMemberValue(value, next);
            }
        }

        /// <summary>
        /// An IList is not walked or collected itself; each of its items is walked at the same
        /// depth. Other collections, such as dictionaries reached through fields, are walked as
        /// ordinary objects.
        /// </summary>
        private void ProcessMemberValue(object value, int counter)
        {
            if (value is IList list)
            {
                foreach (object item in list)
                {
                    FindProperties(item, counter);
                }
            }
            else
            {
                FindProperties(value, counter);
            }
        }

        /// <summary>
        /// An empty or null namespace, as for types in the global namespace, is not excluded.
        /// </summary>
        private static bool IsExcludedNamespace(string? ns)
        {
            if (string.IsNullOrEmpty(ns))
            {
                return false;
            }

            return ns.StartsWith("Autodesk.Revit.DB", StringComparison.Ordinal)
                || ns.StartsWith("System.Windows", StringComparison.Ordinal);
        }

        // IEqualityComparer basado en referencia pura.
        internal sealed class ReferenceEqualityComparer : IEqualityComparer<object>
        {
            public static readonly ReferenceEqualityComparer Instance = new();

            /// <summary>
            /// The new modifier hides the static object.Equals(object, object) while implementing
            /// the interface member.
            /// </summary>
            public new bool Equals(object? x, object? y) => ReferenceEquals(x, y);

            /// <summary>
            /// RuntimeHelpers.GetHashCode gives the identity hash and ignores any GetHashCode
            /// override, matching ReferenceEquals.
            /// </summary>
            public int GetHashCode(object obj) => obj == null ? 0 : RuntimeHelpers.GetHashCode(obj);
        }
    }
}
