// Stand-in for Resources.Load, TextAsset and the obsolete WWW: art comes back as a blank placeholder named
// after its path; text assets only where the program ships the file (under <program folder>/Resources).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly string[] s_Art = { "AudioClip", "Sprite", "Texture", "Material" };
        static readonly Dictionary<string, Object> s_Loaded = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        /// <summary>The same object each time for a path and type: a blank placeholder for art, the shipped
        /// file as a TextAsset, else null (prefabs and other assets are not shipped).</summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            string key = systemTypeInstance.FullName + "|" + path;
            if (s_Loaded.TryGetValue(key, out Object found) && found) return found;
            Object loaded = null;
            if (IsArt(systemTypeInstance))
            {
                loaded = (Object)Activator.CreateInstance(systemTypeInstance, true);
                loaded.name = LastSegment(path);
            }
            else if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
            {
                loaded = Shipped(path);
            }
            if (loaded != null) s_Loaded[key] = loaded;
            return loaded;
        }

        static bool IsArt(Type type)
        {
            for (Type t = type; t != null; t = t.BaseType)
                if (t.Namespace == "UnityEngine" && Array.IndexOf(s_Art, t.Name) >= 0) return true;
            return false;
        }

        static string LastSegment(string path) { return path.Substring(path.LastIndexOf('/') + 1); }

        static TextAsset Shipped(string path)
        {
            string full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            string dir = Path.GetDirectoryName(full), name = Path.GetFileName(full);
            if (!Directory.Exists(dir)) return null;
            string file = Directory.GetFiles(dir).Where(f => Path.GetFileNameWithoutExtension(f) == name && !f.EndsWith(".meta")).OrderBy(f => f).FirstOrDefault();
            if (file == null) return null;
            return new TextAsset(File.ReadAllBytes(file)) { name = name };
        }

        internal static void ResetStatics() { s_Loaded.Clear(); }
    }

    public class TextAsset : Object
    {
        byte[] m_Bytes;

        internal TextAsset(byte[] bytes) { m_Bytes = bytes; }

        public byte[] bytes { get { return (byte[])m_Bytes.Clone(); } }
    }

    /// <summary>The obsolete downloader: a file:// URL to a file on disk succeeds at once (isDone is true from the
    /// start); there is no network, so any other address fails with an error.</summary>
    [Obsolete("Use UnityWebRequest, a fully featured replacement which is more efficient and has additional features")]
    public class WWW
    {
        readonly string m_Path;

        public WWW(string url)
        {
            if (url != null && url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) && Uri.TryCreate(url, UriKind.Absolute, out Uri uri))
            {
                m_Path = uri.LocalPath;
                if (!File.Exists(m_Path)) error = "Cannot connect to destination host";
            }
            else error = "Unsupported protocol";
        }

        public bool isDone { get { return true; } }
        public string error { get; }

        /// <summary>A blank clip named after the file; null when the download failed.</summary>
        public AudioClip GetAudioClip(bool threeD, bool stream)
        {
            if (error != null) return null;
            AudioClip clip = (AudioClip)Activator.CreateInstance(typeof(AudioClip), true);
            clip.name = Path.GetFileNameWithoutExtension(m_Path);
            return clip;
        }
    }
}
