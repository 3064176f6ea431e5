using System.Reflection;

namespace GarveDex.Utilities
{
    public static partial class ReflectionUtils
    {
        /// <summary>
        /// Copies the values of the public instance properties and fields of <paramref name="source"/> to
        /// <paramref name="target"/> of the same type: a shallow copy into an existing object.
        /// </summary>
        public static void CloneObject<T>(T target, T source) where T : class
        {
            if (target == null || source == null)
                return;
            foreach (var property in typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (property.CanRead && property.CanWrite && property.GetIndexParameters().Length == 0)
                    property.SetValue(target, property.GetValue(source));
            }

            foreach (var field in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                field.SetValue(target, field.GetValue(source));
            }
        }
    }
}
