using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Wires a component as a loaded scene would: serialized strings, arrays and lists empty rather than null,
/// [Serializable] plain classes created, and each null reference field given a fresh blank object of its type
/// (a game component on an inactive object of its own, wired in turn with its blanks under it, so none of
/// it runs). Fields marked
/// [HideInInspector] keep null references, as a scene leaves them.
/// </summary>
public static class Wiring
{
    public static T Wire<T>(T component, params string[] leaveNull) where T : class
    {
        Fill(component, 0, leaveNull, null);
        return component;
    }

    static void Fill(object target, int depth, string[] leaveNull, Transform parent)
    {
        for (Type t = target.GetType(); t != null && t.Assembly != typeof(Object).Assembly && t != typeof(object); t = t.BaseType)
        {
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                if (f.IsNotSerialized || f.IsInitOnly || leaveNull.Contains(f.Name)) continue;
                object value = f.GetValue(target);
                if (value != null && !(value is Object o && o == null)) continue;
                bool hidden = f.GetCustomAttribute<HideInInspector>() != null;
                object blank = Blank(f.FieldType, f.Name, depth, hidden, parent);
                if (blank != null) f.SetValue(target, blank);
            }
        }
    }

    static object Blank(Type type, string name, int depth, bool hidden, Transform parent)
    {
        if (type == typeof(string)) return "";
        if (type.IsArray) return Array.CreateInstance(type.GetElementType(), 0);
        if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(type);
        if (typeof(Object).IsAssignableFrom(type))
        {
            if (hidden || depth > 2) return null;
            if (type == typeof(GameObject)) return Child(name, parent);
            if (type == typeof(Transform)) return Child(name, parent).transform;
            if (type == typeof(Collider)) type = typeof(BoxCollider);
            if (type == typeof(Renderer)) type = typeof(MeshRenderer);
            if (type.IsAbstract) return null;
            if (typeof(ScriptableObject).IsAssignableFrom(type)) return ScriptableObject.CreateInstance(type);
            if (!typeof(Component).IsAssignableFrom(type))
            {
                Object asset = (Object)Activator.CreateInstance(type, true);
                asset.name = name;
                return asset;
            }
            bool game = type.Assembly != typeof(Object).Assembly && typeof(MonoBehaviour).IsAssignableFrom(type);
            GameObject go = Child(name, parent);
            if (game) go.SetActive(false);
            Component c = go.AddComponent(type);
            if (game) Fill(c, depth + 1, new string[0], go.transform);
            return c;
        }
        if (type.IsClass && !type.IsAbstract && type.IsSerializable && type.GetConstructor(Type.EmptyTypes) != null
            && !typeof(Delegate).IsAssignableFrom(type) && type.Namespace != "System")
        {
            object plain = Activator.CreateInstance(type);
            if (depth <= 2) Fill(plain, depth + 1, new string[0], parent);
            return plain;
        }
        return null;
    }

    /// <summary>A blank object; one made for a blank game component sits under it, inactive as it is.</summary>
    static GameObject Child(string name, Transform parent)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        return go;
    }
}
