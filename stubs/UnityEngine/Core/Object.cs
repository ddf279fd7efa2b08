// Stand-in for UnityEngine.Object: identity, "fake null" for destroyed objects, Destroy,
// DontDestroyOnLoad, Find, and Instantiate cloning a hierarchy as Unity's serializer does.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        readonly int id = ++nextId;
        string objectName = "";
        internal bool destroyed;

        public virtual string name { get => objectName; set => objectName = value; }
        public int GetInstanceID() => id;
        public override string ToString() => name;

        static bool IsNull(Object o) => o is null || o.destroyed;
        public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object o) => o is Object other ? this == other : o is null && destroyed;
        public override int GetHashCode() => id;

        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            Engine.ScheduleDestroy(obj, Time.time + t);
        }
        public static void DestroyImmediate(Object obj)
        {
            if (!IsNull(obj)) Engine.DestroyNow(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            // The root of the target's hierarchy is moved to the kept scene even when the target
            // is a child, while Unity acts only on root GameObjects and their components and warns
            // otherwise.
            if (go != null) go.transform.root.gameObject.sceneHandle = Engine.DontDestroyScene;
        }

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
        public static Object[] FindObjectsOfType(Type type)
        {
            var found = new List<Object>();
            // Only live GameObjects and their components are searched, so other loaded Objects
            // that Unity would return, such as ScriptableObject instances, are never found by this
            // stub.
            foreach (GameObject go in Engine.Live())
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsAssignableFrom(typeof(GameObject))) found.Add(go);
                foreach (Component c in go.components)
                    if (type.IsInstanceOfType(c) && !c.destroyed) found.Add(c);
            }
            return found.ToArray();
        }

        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Clone(original, null, false, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Cloner.Clone(original, parent, false, null);
        public static T Instantiate<T>(T original, Transform parent, bool instantiateInWorldSpace) where T : Object => (T)Cloner.Clone(original, parent, instantiateInWorldSpace, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Cloner.Clone(original, null, true, (position, rotation));
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Cloner.Clone(original, parent, true, (position, rotation));
    }

    /// <summary>Stand-in-only: makes prefabs, templates outside any scene that are never awakened.</summary>
    public static class Prefab
    {
        public static GameObject New(string name)
        {
            var go = new GameObject(name);
            go.isTemplate = true;
            return go;
        }
    }

    /// <summary>Stand-in-only: sets serialized fields by name, as a scene file does through Unity's serializer.</summary>
    public static class Serializer
    {
        public static T Set<T>(this T target, string field, object value) where T : class
        {
            var f = Field(target.GetType(), field) ?? throw new MissingFieldException(target.GetType().Name, field);
            f.SetValue(target, Convert(value, f.FieldType));
            return target;
        }

        static System.Reflection.FieldInfo Field(Type t, string name)
        {
            for (; t != null; t = t.BaseType)
            {
                var f = t.GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly);
                if (f != null) return f;
            }
            return null;
        }

        static object Convert(object value, Type type)
        {
            if (value == null || type.IsInstanceOfType(value)) return value;
            if (value is System.Collections.IList list)
            {
                Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                var items = list.Cast<object>().Select(v => Convert(v, element)).ToList();
                if (type.IsArray)
                {
                    Array a = Array.CreateInstance(element, items.Count);
                    for (int i = 0; i < items.Count; i++) a.SetValue(items[i], i);
                    return a;
                }
                var typed = (System.Collections.IList)Activator.CreateInstance(type);
                foreach (var v in items) typed.Add(v);
                return typed;
            }
            if (value is GameObject go && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
            if (value is Component c && type == typeof(GameObject)) return c.gameObject;
            if (value is Component c2 && typeof(Component).IsAssignableFrom(type)) return c2.GetComponent(type);
            if (type.IsEnum) return Enum.ToObject(type, value);
            return System.Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
        }

        // Unity serializes public fields and [SerializeField] ones, not static, readonly or [NonSerialized].
        internal static IEnumerable<System.Reflection.FieldInfo> SerializedFields(Type t)
        {
            for (; t != null && t != typeof(MonoBehaviour) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && IsSerializable(f.FieldType))
                        yield return f;
        }

        internal static bool IsSerializable(Type t)
        {
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializableElement(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializableElement(t.GetGenericArguments()[0]);
            return IsSerializableElement(t);
        }

        static bool IsSerializableElement(Type t) =>
            t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
            || (t.IsDefined(typeof(SerializableAttribute), false) && !t.IsGenericTypeDefinition && !typeof(Delegate).IsAssignableFrom(t) && !t.IsArray
                && !(t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) && !t.FullName.StartsWith("System."));
    }

    /// <summary>Clones objects for Instantiate: the whole hierarchy of a GameObject, serialized fields
    /// copied, [Serializable] classes and collections deep-copied, references into the original
    /// hierarchy pointed at their clones.</summary>
    static class Cloner
    {
        internal static Object Clone(Object original, Transform parent, bool worldSpace, (Vector3, Quaternion)? placement)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject rootOriginal = original as GameObject ?? (original as Component)?.gameObject;
            if (rootOriginal == null)
            {
                var copy = (Object)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, copy, new Dictionary<Object, Object>());
                copy.name = original.name + "(Clone)";
                return copy;
            }

            var map = new Dictionary<Object, Object>();
            GameObject rootClone;
            using (Engine.Suspend())
            {
                rootClone = CloneObject(rootOriginal.transform, map).gameObject;
                rootClone.name = rootOriginal.name + "(Clone)";
                foreach (var pair in map)
                    if (pair.Key is Component oc && !(oc is Transform)) CopyFields(oc, pair.Value, map);
                if (parent != null) rootClone.transform.SetParent(parent, worldSpace);
                if (placement.HasValue)
                {
                    rootClone.transform.position = placement.Value.Item1;
                    rootClone.transform.rotation = placement.Value.Item2;
                }
            }
            Engine.Awaken(rootClone);
            return map[original];
        }

        static Transform CloneObject(Transform original, Dictionary<Object, Object> map)
        {
            GameObject o = original.gameObject;
            var clone = new GameObject(o.name);
            clone.activeSelfValue = o.activeSelf;
            clone.tag = o.tag;
            map[o] = clone;
            Transform t = clone.transform;
            map[original] = t;
            t.localPosition = original.localPosition;
            t.localRotation = original.localRotation;
            t.localScale = original.localScale;
            if (original is RectTransform ro && t is RectTransform rt)
            {
                rt.sizeDelta = ro.sizeDelta; rt.anchorMin = ro.anchorMin; rt.anchorMax = ro.anchorMax; rt.pivot = ro.pivot;
            }
            foreach (Component c in o.components)
            {
                if (c is Transform || c.destroyed) continue;
                var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                clone.Attach(cc);
                if (c is Behaviour b) ((Behaviour)cc).enabledValue = b.enabled;
                map[c] = cc;
            }
            foreach (Transform child in original.children.ToList())
                CloneObject(child, map).SetParent(t, false);
            return t;
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            foreach (var f in Serializer.SerializedFields(from.GetType()))
                f.SetValue(to, CopyValue(f.GetValue(from), f.FieldType, map));
        }

        static object CopyValue(object v, Type type, Dictionary<Object, Object> map)
        {
            // A null field stays null in the clone here, while Unity's serializer, which has no
            // null for arrays, lists or [Serializable] class fields, gives the clone empty
            // collections and new default instances for them.
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out var mapped) ? mapped : o;
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string) return v;
            if (v is Array a)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), t.GetElementType(), map), i);
                return copy;
            }
            if (v is System.Collections.IList list)
            {
                var copy = (System.Collections.IList)Activator.CreateInstance(t);
                foreach (var item in list) copy.Add(CopyValue(item, t.GetGenericArguments()[0], map));
                return copy;
            }
            object result = t.IsValueType ? v : Activator.CreateInstance(t, true);
            if (!t.IsValueType || t.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic).Any(f => !f.FieldType.IsPrimitive))
                CopyFields(v, result, map);
            return result;
        }
    }
}
