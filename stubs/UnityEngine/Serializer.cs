// Stand-in for the Unity engine: field copying as Unity's serializer does it, used by Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    static class Serializer
    {
        static readonly Dictionary<Type, FieldInfo[]> cache = new Dictionary<Type, FieldInfo[]>();

        /// <summary>The fields Unity keeps: public or [SerializeField], not static, not [NonSerialized], of a type it can hold.</summary>
        internal static FieldInfo[] Fields(Type t)
        {
            if (cache.TryGetValue(t, out var f)) return f;
            var list = new List<FieldInfo>();
            for (Type k = t; k != null && k != typeof(Object) && k != typeof(object); k = k.BaseType)
                foreach (FieldInfo fi in k.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((fi.IsPublic || fi.IsDefined(typeof(SerializeField))) && !fi.IsNotSerialized && !fi.IsInitOnly && Kept(fi.FieldType))
                        list.Add(fi);
            return cache[t] = list.ToArray();
        }

        static bool Kept(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && Kept(t.GetElementType());
            if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && Kept(t.GetGenericArguments()[0]);
            if (typeof(Delegate).IsAssignableFrom(t)) return false;
            return t.IsSerializable || t.Namespace == "UnityEngine";
        }

        internal static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in Fields(from.GetType())) f.SetValue(to, Copy(f.GetValue(from), map));
        }

        static object Copy(object v, Dictionary<Object, Object> map)
        {
            switch (v)
            {
                // A null field stays null in this copy; Unity's serializer gives a null field of a
                // [Serializable] class a fresh instance on Instantiate.
                case null: return null;
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                case string _: return v;
                case Array a:
                    {
                        var r = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                        for (int i = 0; i < a.Length; i++) r.SetValue(Copy(a.GetValue(i), map), i);
                        return r;
                    }
                case IList l when v.GetType().IsGenericType:
                    {
                        var r = (IList)Activator.CreateInstance(v.GetType());
                        foreach (object e in l) r.Add(Copy(e, map));
                        return r;
                    }
            }
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum) return v;
            object c = t.IsValueType ? v : Activator.CreateInstance(t, true);
            if (!t.IsValueType || t.Namespace != "UnityEngine")
            {
                // Nested classes are copied to any depth here, while Unity's serializer stops at
                // ten levels.
                foreach (FieldInfo f in Fields(t)) f.SetValue(c, Copy(f.GetValue(v), map));
            }
            return c;
        }
    }
}
