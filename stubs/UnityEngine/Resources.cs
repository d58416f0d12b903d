// Stand-in for Unity's Resources and TextAsset: Load reads Assets/Resources/<path>.prefab (a
// plain-text prefab, one object a line) or, for a TextAsset, <path>.<any other extension>,
// relative to the working directory; null when absent.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; }
    }

    public static class Resources
    {
        private static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
        private static readonly Dictionary<string, Type> componentTypes = new Dictionary<string, Type>();

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        /// <summary>
        /// The same object for the same path and type until Engine.Reset.
        /// </summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            string key = systemTypeInstance.FullName + ":" + path;
            if (loaded.TryGetValue(key, out Object cached))
            {
                return cached;
            }
            string file = Path.Combine("Assets", "Resources", path);
            Object result = null;
            // Only GameObject prefabs and text assets are found here, so asking for any other
            // asset type, such as a Material, gives null. Unity loads any asset kept under that
            // path.
            if (systemTypeInstance.IsAssignableFrom(typeof(GameObject)) && File.Exists(file + ".prefab"))
            {
                result = ReadPrefab(file + ".prefab");
            }
            else if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset)) && Directory.Exists(Path.GetDirectoryName(file)))
            {
                // Any extension but .prefab counts as text here. Unity imports only certain
                // extensions, such as .txt, .json or .bytes, as a TextAsset.
                string text = Directory.GetFiles(Path.GetDirectoryName(file), Path.GetFileName(file) + ".*").FirstOrDefault(f => Path.GetExtension(f) != ".prefab");
                if (text != null)
                {
                    result = new TextAsset(File.ReadAllText(text)) { name = Path.GetFileName(file) };
                }
            }
            if (!(result is null))
            {
                loaded[key] = result;
            }
            return result;
        }

        internal static void Clear()
        {
            loaded.Clear();
        }

        /// <summary>
        /// First line the root; an unindented further line is a child of the root, a line
        /// indented by 2*k spaces a child of the nearest line before it indented by 2*(k-1). A
        /// line is the name followed by component type names; '#' starts a comment.
        /// </summary>
        static GameObject ReadPrefab(string file)
        {
            GameObject root = null;
            Dictionary<int, GameObject> lastAtIndent = new Dictionary<int, GameObject>();
            foreach (string raw in File.ReadAllLines(file))
            {
                string line = raw.Split('#')[0].TrimEnd();
                if (line.Trim().Length == 0)
                {
                    continue;
                }
                string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                GameObject gameObject = new GameObject(words[0], false);
                int indent = (line.Length - line.TrimStart(' ').Length) / 2 * 2;
                if (root is null)
                {
                    root = gameObject;
                }
                else
                {
                    gameObject.transform.Attach(indent > 0 && lastAtIndent.TryGetValue(indent - 2, out GameObject parent) ? parent.transform : root.transform);
                }
                lastAtIndent[indent] = gameObject;
                foreach (string typeName in words.Skip(1).Where(w => w != "Transform"))
                {
                    Type type = ComponentType(typeName);
                    if (type == null)
                    {
                        Debug.LogError("Unknown component " + typeName + " in " + file);
                    }
                    else
                    {
                        gameObject.AddComponent(type);
                    }
                }
            }
            return root;
        }

        static Type ComponentType(string name)
        {
            if (!componentTypes.TryGetValue(name, out Type found))
            {
                foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
                {
                    Type[] types;
                    try
                    {
                        types = assembly.GetTypes();
                    }
                    catch (ReflectionTypeLoadException e)
                    {
                        types = e.Types;
                    }
                    found = found ?? types.FirstOrDefault(t => t != null && t.Name == name && typeof(Component).IsAssignableFrom(t));
                }
                if (found != null)
                {
                    componentTypes[name] = found;
                }
            }
            return found;
        }
    }
}
