/*
 * Collects every object assignable to T reachable through public instance properties, with no
 * depth limit. It stops descending at types whose assembly-qualified name contains
 * "Autodesk.Revit.DB", but still collects them. Reference objects are tracked by identity for the
 * whole walk. Value types are tracked only by type, and only while on the current recursion path.
 * ReflectionUtilsWithExclude exposes static entry points for this walker and for the depth-limited
 * one.
 */
using Autodesk.Revit.DB;

using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace GarveDex.ElementUtils.Utils
{
    public class ReflectionUtilsGeneric<T> where T : class
    {
        public List<T> _found = new List<T>();
        private readonly HashSet<object> _visited = new HashSet<object>(ReflectionUtilsFramingMissingTypesReport<T>.ReferenceEqualityComparer.Instance);
        /// <summary>
        /// Holds the value types on the current path. A struct met again below an instance of its
        /// own type is skipped, but siblings of that type are still walked once the first one
        /// returns.
        /// </summary>
        private readonly HashSet<Type> _valueTypesOnPath = new HashSet<Type>();

        public void FindProperties(object obj)
        {
            if (obj == null)
            {
                return;
            }

            Type objType = obj.GetType();
            if (objType.IsValueType ? !_valueTypesOnPath.Add(objType) : !_visited.Add(obj))
            {
                return;
            }

            // Collection happens before the Revit check, so Revit DB objects of type T are still
            // returned.
            if (obj is T)
            {
                _found.Add(obj as T);
            }

            Type type = obj.GetType();

            if (type.AssemblyQualifiedName.Contains("Autodesk.Revit.DB"))
            {
                // Takes the type off the path before returning early, so later siblings of this
                // value type are not skipped.
                _valueTypesOnPath.Remove(type);
                return;
            }

            PropertyInfo[] properties = type.GetProperties();
            foreach (PropertyInfo property in properties)
            {
                try
                {
                    if (ShouldSkipProperty(property))
                    {
                        continue;
                    }
                    // An exception from the getter, or from deeper recursion, skips this property,
                    // and the walk continues with the next one.
                    object value = property.GetValue(obj);
                    if (value != null)
                    {
                        if (value is IList list)
                        {
                            foreach (object item in list)
                            {
                                FindProperties(item);
                            }
                        }
                        else
                        {
                            FindProperties(value);
                        }
                    }
                }
                catch
                {
                }
            }
            // For reference types nothing was added to the path set, so this does nothing.
            _valueTypesOnPath.Remove(type);
        }

        /// <summary>
        /// Unlike the depth-limited walker, this does not exclude IDictionary properties. A
        /// dictionary is not an IList, so it is walked through its own properties.
        /// </summary>
        private static bool ShouldSkipProperty(PropertyInfo property)
        {
            if (!property.CanRead)
            {
                return true;
            }

            if (property.GetIndexParameters().Length > 0)
            {
                return true;
            }

            if (property.PropertyType.IsPrimitive
                || property.PropertyType == typeof(string)
                || property.Name == "AllAvailableConfigurations")
            {
                return true;
            }

            return false;
        }
    }

    public static class ReflectionUtilsWithExclude
    {
        /// <summary>
        /// On an exception it returns a new empty list, discarding anything found so far.
        /// </summary>
        public static List<T> FindPropertiesOfType<T>(object obj) where T : class
        {
            try
            {
                ReflectionUtilsGeneric<T> rut = new ReflectionUtilsGeneric<T>();
                rut.FindProperties(obj);
                return rut._found;
            }
            catch
            {
            }
            return new List<T>();
        }

        /// <summary>
        /// Unlike FindPropertiesOfType, this returns the objects found before an exception.
        /// </summary>
        public static List<T> FindPropertiesOfTypeFramingMissingTypesReport<T>(object obj) where T : class
        {
            ReflectionUtilsFramingMissingTypesReport<T> rut = new ReflectionUtilsFramingMissingTypesReport<T>();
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
    }
}
