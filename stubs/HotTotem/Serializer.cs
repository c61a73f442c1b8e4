// Stand-in for HotTotem.Serializer (the Odin serializer inside EpicPrefs): SerializationUtility writes a value to
// bytes and reads it back (primitives, strings, enums, Types, arrays, lists, dictionaries, key-value pairs and plain
// objects by their public and [OdinSerialize]/[SerializeField] fields).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using UnityEngine;

namespace HotTotem.Serializer
{
    /// <summary>
    /// Only Binary is declared, and SerializeValue and DeserializeValue ignore their format
    /// argument, whereas Odin's DataFormat also offers JSON and Nodes and switches writer by it.
    /// </summary>
    public enum DataFormat { Binary = 0 }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class OdinSerializeAttribute : Attribute { }

    public static class SerializationUtility
    {
        static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();

        public static byte[] SerializeValue<T>(T value, DataFormat format)
        {
            using (var ms = new MemoryStream())
            {
                using (var w = new BinaryWriter(ms, Encoding.UTF8, true)) Write(w, value, typeof(T));
                return ms.ToArray();
            }
        }

        /// <summary>Bytes past the value (the zero padding of a decrypted block) are left unread.</summary>
        public static T DeserializeValue<T>(byte[] bytes, DataFormat format)
        {
            using (var r = new BinaryReader(new MemoryStream(bytes), Encoding.UTF8)) return (T)Read(r, typeof(T));
        }

        /// <summary>A tag first: 0 null, 1 the declared type, 2 another type whose name follows.</summary>
        static void Write(BinaryWriter w, object value, Type declared)
        {
            // The tagged layout written here is this stub's own, not Odin's binary format, so
            // bytes written by Odin's binary writer cannot be read back by Read, nor this output
            // by Odin.
            if (value == null)
            {
                w.Write((byte)0);
                return;
            }
            Type type = value is Type ? typeof(Type) : value.GetType();
            if (type == declared) w.Write((byte)1);
            else
            {
                w.Write((byte)2);
                w.Write(type.AssemblyQualifiedName);
            }
            if (value is Type t) w.Write(t.AssemblyQualifiedName);
            else if (value is string s) w.Write(s);
            else if (value is bool b) w.Write(b);
            else if (value is float f) w.Write(f);
            else if (value is double d) w.Write(d);
            else if (value is ulong u) w.Write(u);
            else if (type.IsEnum || type.IsPrimitive) w.Write(Convert.ToInt64(value));
            else if (value is byte[] bytes)
            {
                w.Write(bytes.Length);
                w.Write(bytes);
            }
            else if (value is Array array)
            {
                w.Write(array.Length);
                foreach (object e in array) Write(w, e, type.GetElementType());
            }
            else if (value is IDictionary dict)
            {
                Type[] args = type.GetGenericArguments();
                w.Write(dict.Count);
                foreach (DictionaryEntry e in dict)
                {
                    Write(w, e.Key, args[0]);
                    Write(w, e.Value, args[1]);
                }
            }
            else if (value is IList list)
            {
                w.Write(list.Count);
                foreach (object e in list) Write(w, e, type.GetGenericArguments()[0]);
            }
            else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(KeyValuePair<,>))
            {
                Type[] args = type.GetGenericArguments();
                Write(w, type.GetProperty("Key").GetValue(value), args[0]);
                Write(w, type.GetProperty("Value").GetValue(value), args[1]);
            }
            else foreach (FieldInfo field in Fields(type)) Write(w, field.GetValue(value), field.FieldType);
        }

        static object Read(BinaryReader r, Type declared)
        {
            byte tag = r.ReadByte();
            if (tag == 0) return null;
            Type type = tag == 1 ? declared : Type.GetType(r.ReadString(), true);
            if (type == typeof(Type)) return Type.GetType(r.ReadString(), true);
            if (type == typeof(string)) return r.ReadString();
            if (type == typeof(bool)) return r.ReadBoolean();
            if (type == typeof(float)) return r.ReadSingle();
            if (type == typeof(double)) return r.ReadDouble();
            if (type == typeof(ulong)) return r.ReadUInt64();
            if (type.IsEnum) return Enum.ToObject(type, r.ReadInt64());
            if (type.IsPrimitive) return Convert.ChangeType(r.ReadInt64(), type);
            if (type == typeof(byte[])) return r.ReadBytes(r.ReadInt32());
            if (type.IsArray)
            {
                Array array = Array.CreateInstance(type.GetElementType(), r.ReadInt32());
                for (int i = 0; i < array.Length; i++) array.SetValue(Read(r, type.GetElementType()), i);
                return array;
            }
            if (typeof(IDictionary).IsAssignableFrom(type))
            {
                var dict = (IDictionary)Activator.CreateInstance(type);
                Type[] args = type.GetGenericArguments();
                for (int n = r.ReadInt32(); n > 0; n--)
                {
                    object key = Read(r, args[0]);
                    dict.Add(key, Read(r, args[1]));
                }
                return dict;
            }
            if (typeof(IList).IsAssignableFrom(type))
            {
                var list = (IList)Activator.CreateInstance(type);
                for (int n = r.ReadInt32(); n > 0; n--) list.Add(Read(r, type.GetGenericArguments()[0]));
                return list;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(KeyValuePair<,>))
            {
                Type[] args = type.GetGenericArguments();
                object key = Read(r, args[0]);
                return Activator.CreateInstance(type, key, Read(r, args[1]));
            }
            object obj = type.IsValueType || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(type, true) : RuntimeHelpers.GetUninitializedObject(type);
            foreach (FieldInfo field in Fields(type)) field.SetValue(obj, Read(r, field.FieldType));
            return obj;
        }

        /// <summary>The fields Odin keeps: public ones that are not readonly or [NonSerialized], and any marked
        /// [OdinSerialize] or [SerializeField], of the type and its bases, in a fixed order.</summary>
        static FieldInfo[] Fields(Type type)
        {
            if (s_Fields.TryGetValue(type, out FieldInfo[] found)) return found;
            var fields = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                fields.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(f => f.IsDefined(typeof(OdinSerializeAttribute)) || f.IsDefined(typeof(SerializeField))
                        || f.IsPublic && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute))));
            return s_Fields[type] = fields.OrderBy(f => f.DeclaringType.FullName + "." + f.Name, StringComparer.Ordinal).ToArray();
        }
    }
}
