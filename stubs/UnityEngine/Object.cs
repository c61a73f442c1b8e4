// Stand-in for UnityEngine.Object: Unity's null semantics (a destroyed object equals null and is false),
// names and instance ids, Destroy, Instantiate (a deep clone of the hierarchy with references remapped)
// and the Find functions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{

    public class Object
    {
        static int s_NextId;
        internal bool m_Destroyed;
        string m_Name = "";
        readonly int m_InstanceId = ++s_NextId;


        public string name
        {
            get { return GetName(); }
            set { SetName(value); }
        }

        internal virtual string GetName() { return m_Name; }
        internal virtual void SetName(string value) { m_Name = value; }

        public int GetInstanceID() { return m_InstanceId; }

        internal bool IsAlive { get { return !m_Destroyed; } }

        static bool IsNull(Object o) { return (object)o == null || o.m_Destroyed; }

        public static bool operator ==(Object x, Object y)
        {
            bool xn = IsNull(x), yn = IsNull(y);
            if (xn || yn) return xn && yn;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) { return !(x == y); }

        public static implicit operator bool(Object exists) { return !IsNull(exists); }

        public override bool Equals(object other)
        {
            if (other is Object o) return this == o;
            return other == null && m_Destroyed;
        }

        public override int GetHashCode() { return m_InstanceId; }

        /// <summary>
        /// Unity puts the full type name in brackets (for example "UnityEngine.GameObject"), while
        /// this stub uses only the short name from GetType().Name, so text built from ToString
        /// differs from what Unity prints.
        /// </summary>
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        // ---- Destroy ----

        public static void Destroy(Object obj) { Destroy(obj, 0f); }

        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            World.ScheduleDestroy(obj, t);
        }

        public static void DestroyImmediate(Object obj) { DestroyImmediate(obj, false); }

        /// <summary>
        /// allowDestroyingAssets is ignored here: any live object is destroyed at once. Unity
        /// refuses to destroy an asset unless this flag is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
        {
            if (IsNull(obj)) return;
            World.DestroyNow(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null) return;
            World.MoveToDontDestroy(go.transform.root.gameObject);
        }

        // ---- Find ----

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T), false); }
        public static T FindObjectOfType<T>(bool includeInactive) where T : Object { return (T)FindObjectOfType(typeof(T), includeInactive); }
        public static Object FindObjectOfType(Type type) { return FindObjectOfType(type, false); }

        public static Object FindObjectOfType(Type type, bool includeInactive)
        {
            return World.FindObjects(type, includeInactive).FirstOrDefault();
        }

        public static T[] FindObjectsOfType<T>() where T : Object { return World.FindObjects(typeof(T), false).Cast<T>().ToArray(); }
        public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object { return World.FindObjects(typeof(T), includeInactive).Cast<T>().ToArray(); }
        public static Object[] FindObjectsOfType(Type type) { return World.FindObjects(type, false).ToArray(); }
        public static Object[] FindObjectsOfType(Type type, bool includeInactive) { return World.FindObjects(type, includeInactive).ToArray(); }

        // ---- Instantiate ----

        public static Object Instantiate(Object original) { return Cloner.Clone(original, null, false, null, null); }
        public static Object Instantiate(Object original, Transform parent) { return Cloner.Clone(original, parent, false, null, null); }
        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace)
        {
            return Cloner.Clone(original, parent, instantiateInWorldSpace, null, null);
        }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Cloner.Clone(original, null, false, position, rotation);
        }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent)
        {
            return Cloner.Clone(original, parent, false, position, rotation);
        }
        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Instantiate((Object)original, parent); }
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            return (T)Instantiate((Object)original, parent, worldPositionStays);
        }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Instantiate((Object)original, position, rotation);
        }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return (T)Instantiate((Object)original, position, rotation, parent);
        }
    }

    /// <summary>Instantiate: clones a hierarchy, copying every instance field and pointing references into the
    /// cloned hierarchy at the clones (also inside arrays and lists); other references stay shared.</summary>
    static class Cloner
    {
        internal static Object Clone(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null) return CloneAsset(original);

            var map = new Dictionary<Object, Object>();
            World.BeginDefer();
            GameObject clone;
            try
            {
                clone = CloneHierarchy(srcGo.transform, null, map);
                foreach (var pair in map)
                    if (pair.Key is Component sc && pair.Value is Component dc && !(sc is Transform))
                        CopyFields(sc, dc, map);
                clone.name = srcGo.name + "(Clone)";
                Transform t = clone.transform;
                if (parent != null)
                {
                    if (position.HasValue)
                    {
                        t.SetParent(parent, false);
                        t.position = position.Value;
                        t.rotation = rotation.Value;
                    }
                    else
                    {
                        if (worldSpace)
                        {
                            t.SetParent(parent, true);
                        }
                        else
                        {
                            t.SetParent(parent, false);
                        }
                    }
                }
                else if (position.HasValue)
                {
                    t.position = position.Value;
                    t.rotation = rotation.Value;
                }
            }
            finally
            {
                World.EndDefer();
            }
            return original is GameObject ? clone : map[original];
        }

        static GameObject CloneHierarchy(Transform src, Transform newParent, Dictionary<Object, Object> map)
        {
            GameObject sgo = src.gameObject;
            GameObject go = new GameObject(sgo.name, src is RectTransform);
            map[sgo] = go;
            go.tag = sgo.tag;
            go.layer = sgo.layer;
            go.SetActiveQuiet(sgo.activeSelf);
            Transform t = go.transform;
            map[src] = t;
            if (newParent != null) t.SetParentQuiet(newParent);
            t.localPosition = src.localPosition;
            t.localRotation = src.localRotation;
            t.localScale = src.localScale;
            if (src is RectTransform srt) ((RectTransform)t).CopyFrom(srt);
            foreach (Component c in sgo.ComponentsList)
            {
                if (c is Transform) continue;
                Component nc = go.AddComponentQuiet(c.GetType());
                map[c] = nc;
                if (c is Behaviour b) ((Behaviour)nc).SetEnabledQuiet(b.enabled);
            }
            for (int i = 0; i < src.childCount; i++) CloneHierarchy(src.GetChild(i), t, map);
            return go;
        }

        static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();

        static readonly Type[] s_Bookkeeping = { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(object) };

        /// <summary>The fields a clone copies: all instance fields but the engine's own bookkeeping.</summary>
        internal static FieldInfo[] InstanceFields(Type type)
        {
            if (s_Fields.TryGetValue(type, out FieldInfo[] fields)) return fields;
            var list = new List<FieldInfo>();
            for (Type t = type; t != null && Array.IndexOf(s_Bookkeeping, t) < 0; t = t.BaseType)
                list.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));
            fields = list.ToArray();
            s_Fields[type] = fields;
            return fields;
        }

        /// <summary>
        /// Every instance field below the engine's base classes is copied, including private and
        /// non-serialized ones. Unity's Instantiate copies only serialized fields and leaves the
        /// others at the values the new object gets from its own initializers. References that
        /// Remap does not replace stay shared with the original.
        /// </summary>
        static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in InstanceFields(src.GetType()))
                f.SetValue(dst, Remap(f.GetValue(src), map, 0));
        }

        static object Remap(object value, Dictionary<Object, Object> map, int depth)
        {
            if (value == null) return null;
            if (value is Object o) return map.TryGetValue(o, out Object m) ? m : value;
            Type type = value.GetType();
            if (type.IsPrimitive || value is string || type.IsEnum || depth > 8) return value;
            if (value is Array arr)
            {
                Array copy = Array.CreateInstance(type.GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++) copy.SetValue(Remap(arr.GetValue(i), map, depth + 1), i);
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value) list.Add(Remap(item, map, depth + 1));
                return list;
            }
            if (type.IsSerializable && !type.IsValueType && type.Namespace != "System" && type.GetConstructor(Type.EmptyTypes) != null
                && !typeof(Delegate).IsAssignableFrom(type))
            {
                // A [Serializable] plain class is copied by value, as Unity's serializer does.
                object copy = Activator.CreateInstance(type);
                foreach (FieldInfo f in InstanceFields(type)) f.SetValue(copy, Remap(f.GetValue(value), map, depth + 1));
                return copy;
            }
            return value;
        }

        static Object CloneAsset(Object original)
        {
            // The asset copy is shallow: each field's value is assigned as-is, so arrays, lists
            // and nested objects stay shared with the original. Unity's clone gets its own copy of
            // the serialized data. m_InstanceId is skipped, so the copy keeps the fresh id its
            // constructor drew.
            Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
            for (Type t = original.GetType(); t != null && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (f.Name != "m_InstanceId") f.SetValue(copy, f.GetValue(original));
            copy.name = original.name + "(Clone)";
            return copy;
        }
    }
}
