// Stand-in for UnityEngine.JsonUtility (Unity engine): fills serialized fields (public ones and
// [SerializeField] private ones) from JSON, the way the engine fills a prefab's values. The start
// and the tests use it to load the table values in assets/.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public static class JsonUtility
    {
        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            Fill(JsonDocument.Parse(json).RootElement, objectToOverwrite);
        }

        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // A public field is filled even when it is readonly or marked [NonSerialized],
                    // while Unity's JsonUtility leaves both kinds of field out.
                    if (f.IsPublic || f.IsDefined(typeof(SerializeField), true))
                        yield return f;
                }
            }
        }

        static void Fill(JsonElement e, object target)
        {
            foreach (FieldInfo f in SerializedFields(target.GetType()))
            {
                JsonElement v;
                if (e.TryGetProperty(f.Name, out v))
                    f.SetValue(target, Read(v, f.FieldType, f.GetValue(target)));
            }
        }

        static object Read(JsonElement e, Type type, object existing)
        {
            if (e.ValueKind == JsonValueKind.Null) return null;
            if (type == typeof(string)) return e.GetString();
            if (type == typeof(bool)) return e.GetBoolean();
            if (type.IsEnum) return e.ValueKind == JsonValueKind.String ? Enum.Parse(type, e.GetString()) : Enum.ToObject(type, e.GetInt64());
            if (type.IsPrimitive || type == typeof(decimal)) return Convert.ChangeType(e.GetDouble(), type);
            if (type.IsArray)
            {
                Type et = type.GetElementType();
                Array a = Array.CreateInstance(et, e.GetArrayLength());
                int i = 0;
                foreach (JsonElement item in e.EnumerateArray()) a.SetValue(Read(item, et, null), i++);
                return a;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList l = (IList)Activator.CreateInstance(type);
                foreach (JsonElement item in e.EnumerateArray()) l.Add(Read(item, type.GetGenericArguments()[0], null));
                return l;
            }
            object o = existing ?? Activator.CreateInstance(type);
            Fill(e, o);
            return o;
        }
    }
}
