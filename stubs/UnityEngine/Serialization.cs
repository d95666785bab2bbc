// Stand-in for Unity's serialization (UnityEngine): which fields are serialized, the empty values a
// new object gets, Instantiate's copy, and JsonUtility on Newtonsoft.Json, headless.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    internal static class Serializer
    {
        const int MaxDepth = 7;
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        /// <summary>Unity's rule: public or [SerializeField], not static, readonly, const or
        /// [NonSerialized], of a serializable type.</summary>
        internal static FieldInfo[] Fields(Type type)
        {
            lock (fieldCache)
            {
                if (fieldCache.TryGetValue(type, out var cached))
                    return cached;
                var list = new List<FieldInfo>();
                for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (!f.IsInitOnly && !f.IsNotSerialized
                            && (f.IsPublic || f.IsDefined(typeof(SerializeField), true))
                            && !f.IsDefined(typeof(CompilerGeneratedAttribute), false)
                            && IsSerializableType(f.FieldType))
                            list.Add(f);
                var result = list.ToArray();
                fieldCache[type] = result;
                return result;
            }
        }

        internal static bool IsSerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
                return true;
            if (t.IsArray)
                return t.GetArrayRank() == 1 && IsElementType(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                return IsElementType(t.GetGenericArguments()[0]);
            return IsPlainSerializable(t);
        }

        static bool IsElementType(Type t)
        {
            return !t.IsArray && !(t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) && IsSerializableType(t);
        }

        /// <summary>A [Serializable] class or struct of the game or the stand-in (not the BCL's own).</summary>
        static bool IsPlainSerializable(Type t)
        {
            if (!t.IsSerializable || t.IsAbstract || t.IsInterface || typeof(Delegate).IsAssignableFrom(t))
                return false;
            var ns = t.Namespace ?? "";
            if (ns == "System" || ns.StartsWith("System.") || ns.StartsWith("Microsoft."))
                return false;
            return !t.IsGenericTypeDefinition;
        }

        static object Create(Type t)
        {
            if (t.IsValueType)
                return Activator.CreateInstance(t);
            if (t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                return Activator.CreateInstance(t, true);
            return RuntimeHelpers.GetUninitializedObject(t);
        }

        // ---------------------------------------------------------------- defaults

        /// <summary>Gives null serializable fields their empty values, as Unity's loader does.</summary>
        internal static void ApplyDefaults(object obj) { ApplyDefaults(obj, 0); }

        static void ApplyDefaults(object obj, int depth)
        {
            if (depth > MaxDepth)
                return;
            foreach (var f in Fields(obj.GetType()))
            {
                var t = f.FieldType;
                if (t.IsPrimitive || t.IsEnum || typeof(Object).IsAssignableFrom(t))
                    continue;
                var value = f.GetValue(obj);
                if (value == null)
                {
                    if (t == typeof(string))
                        value = "";
                    else if (t.IsArray)
                        value = Array.CreateInstance(t.GetElementType(), 0);
                    else if (depth < MaxDepth)
                        value = Create(t);
                    else
                        continue;
                    f.SetValue(obj, value);
                }
                if (IsPlainSerializable(value.GetType()) && !(value is IList))
                {
                    ApplyDefaults(value, depth + 1);
                    if (t.IsValueType)
                        f.SetValue(obj, value);
                }
            }
        }

        // ---------------------------------------------------------------- Instantiate

        internal static Object Instantiate(Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation)
        {
            if (original == null)
                throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is ScriptableObject so)
            {
                var copy = (ScriptableObject)Create(so.GetType());
                copy.name = so.name + "(Clone)";
                CopyFields(so, copy, new Dictionary<Object, Object>());
                return copy;
            }
            var source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var created = new List<GameObject>();
            var root = CloneTree(source, map, created);
            root.name = source.name + "(Clone)";
            foreach (var pair in map.ToArray())
                if (pair.Key is Component c)
                    CopyFields(c, pair.Value, map);
            var t = root.transform;
            if (parent != null)
                t.SetParent(parent, worldPositionStays);
            if (position.HasValue)
            {
                t.position = position.Value;
                t.rotation = rotation.Value;
            }
            if (!PlayerLoop.loading)
                PlayerLoop.Wake(created);
            return map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map, List<GameObject> created)
        {
            var go = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            go.underConstruction = true;
            go.tag = source.tag;
            go.layer = source.layer;
            if (!source.activeSelf)
                go.SetActive(false);
            created.Add(go);
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (var c in source.components)
            {
                if (c is Transform || c.destroyed)
                    continue;
                var copy = (Component)Create(c.GetType());
                go.Attach(copy);
                map[c] = copy;
            }
            foreach (var child in source.transform.children)
            {
                var childCopy = CloneTree(child.gameObject, map, created);
                childCopy.transform.SetParent(go.transform, false);
            }
            return go;
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            foreach (var f in Fields(from.GetType()))
                f.SetValue(to, CloneValue(f.GetValue(from), map, 0));
        }

        static object CloneValue(object value, Dictionary<Object, Object> map, int depth)
        {
            if (value == null)
                return null;
            if (value is Object o)
                return map.TryGetValue(o, out var mapped) ? mapped : o;
            var t = value.GetType();
            if (t.IsPrimitive || t.IsEnum || value is string)
                return value;
            if (value is Array array)
            {
                var copy = Array.CreateInstance(t.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                    copy.SetValue(CloneValue(array.GetValue(i), map, depth + 1), i);
                return copy;
            }
            if (value is IList list && t.IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(t);
                foreach (var item in list)
                    copy.Add(CloneValue(item, map, depth + 1));
                return copy;
            }
            if (depth > MaxDepth || !IsPlainSerializable(t))
                return value;
            var clone = Create(t);
            foreach (var f in Fields(t))
                f.SetValue(clone, CloneValue(f.GetValue(value), map, depth + 1));
            return clone;
        }

        // ---------------------------------------------------------------- JSON

        internal sealed class FieldResolver : DefaultContractResolver
        {
            internal static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
            {
                ContractResolver = new FieldResolver(),
                ObjectCreationHandling = ObjectCreationHandling.Replace,
                ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
                MaxDepth = 64
            };

            protected override JsonContract CreateContract(Type objectType)
            {
                // An engine object is its fields, even where it is enumerable (Transform).
                return typeof(Object).IsAssignableFrom(objectType) ? CreateObjectContract(objectType) : base.CreateContract(objectType);
            }

            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                // Fields that hold engine objects are left out of the JSON entirely, while Unity's
                // JsonUtility writes such references as instance IDs.
                return Fields(objectType).Where(f => !typeof(Object).IsAssignableFrom(f.FieldType)).Cast<MemberInfo>().ToList();
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var p = base.CreateProperty(member, memberSerialization);
                p.Readable = true;
                p.Writable = true;
                return p;
            }

            protected override JsonObjectContract CreateObjectContract(Type objectType)
            {
                var c = base.CreateObjectContract(objectType);
                if (c.DefaultCreator == null && !objectType.IsAbstract)
                    c.DefaultCreator = () => Create(objectType);
                c.OverrideCreator = null;
                c.CreatorParameters.Clear();
                return c;
            }
        }
    }

    public static class JsonUtility
    {
        public static string ToJson(object obj) { return ToJson(obj, false); }

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null)
                return "";
            return JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None, Serializer.FieldResolver.Settings);
        }

        public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }

        /// <summary>
        /// Engine-object types are built here through Create, whereas Unity's JsonUtility.FromJson
        /// rejects types derived from UnityEngine.Object, such as MonoBehaviour and
        /// ScriptableObject.
        /// </summary>
        public static object FromJson(string json, Type type)
        {
            return JsonConvert.DeserializeObject(json, type, Serializer.FieldResolver.Settings);
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            JsonConvert.PopulateObject(json, objectToOverwrite, Serializer.FieldResolver.Settings);
        }
    }
}
