// The engine's serializer as a new script sees it: every serialized field (public, or marked
// SerializeField) that holds no value gets the empty value the inspector shows, so a string is
// empty, an array or list has no items and a serializable class has a fresh instance; references
// to engine objects stay unset.
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    internal static class Serialization
    {
        internal static void FillFields(object target, int depth)
        {
            if (depth > 7) return;
            for (Type t = target.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false))) continue;
                    if (f.GetValue(target) != null) continue;
                    object value = EmptyValue(f.FieldType, depth);
                    if (value != null) f.SetValue(target, value);
                }
            }
        }

        private static object EmptyValue(Type type, int depth)
        {
            if (type == typeof(string)) return string.Empty;
            if (type.IsArray) return Array.CreateInstance(type.GetElementType(), 0);
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(System.Collections.Generic.List<>)) return Activator.CreateInstance(type);
            if (!type.IsClass || type.IsAbstract || typeof(Object).IsAssignableFrom(type) || typeof(Delegate).IsAssignableFrom(type)
                || !type.IsDefined(typeof(SerializableAttribute), false) || type.GetConstructor(Type.EmptyTypes) == null) return null;
            object instance = Activator.CreateInstance(type);
            FillFields(instance, depth + 1);
            return instance;
        }
    }
}
