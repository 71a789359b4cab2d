// Stand-in for the Unity engine (UnityEngine): Resources, TextAsset, AssetBundle, blank placeholders for missing content, serialized-field copying.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();
        static string s_Root;

        // The game's scene scripts, set by the start: a level's root carries one, and no prefab can reference it.
        public static Predicate<Type> sceneScript;

        // The game's scripts that its code adds itself at run time (no art holds them), set by the start.
        public static Predicate<Type> addedScript;

        // The length of an inspector list of the missing art ("Tutorial1.scene" -> 4), set by the start; others are empty.
        public static readonly Dictionary<string, int> listLengths = new Dictionary<string, int>();

        // The scripts that wake after the rest of a new copy (the project's script execution order), set by the start.
        public static readonly HashSet<string> lateScripts = new HashSet<string>();

        // The kind of a missing asset loaded without a type, by its path (the art's folder layout), set by the start;
        // null or none: a prefab.
        public static Func<string, Type> missingAssetType;

        // Called with a copy of the missing art, blanks filled, before it wakes: the start sets there what the code needs of it.
        public static Action<GameObject> placeholderLayout;

        // The Resources folder; by default the one next to Assembly-CSharp.csproj above the program or the current directory.
        public static string rootPath
        {
            get
            {
                if (s_Root == null)
                {
                    s_Root = FindRoot(AppContext.BaseDirectory) ?? FindRoot(Directory.GetCurrentDirectory())
                             ?? Path.Combine(Directory.GetCurrentDirectory(), "Resources");
                }
                return s_Root;
            }
            set
            {
                s_Root = value;
                s_Cache.Clear();
            }
        }

        static string FindRoot(string start)
        {
            for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
            {
                if (Directory.Exists(Path.Combine(d.FullName, "Resources")) && File.Exists(Path.Combine(d.FullName, "Assembly-CSharp.csproj")))
                {
                    return Path.Combine(d.FullName, "Resources");
                }
            }
            return null;
        }

        internal static void ClearCache()
        {
            s_Cache.Clear();
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            string key = systemTypeInstance.FullName + ":" + path;
            Object found;
            if (s_Cache.TryGetValue(key, out found) && found != null)
            {
                return found;
            }
            found = LoadUncached(path, systemTypeInstance);
            s_Cache[key] = found;
            return found;
        }

        static Object LoadUncached(string path, Type type)
        {
            string name = Path.GetFileName(path);
            string file = FindFile(path);
            if (file != null)
            {
                if (!type.IsAssignableFrom(typeof(TextAsset)))
                {
                    return null;
                }
                return new TextAsset(File.ReadAllBytes(file)) { name = name };
            }
            if (type == typeof(Object) && missingAssetType != null)
            {
                type = missingAssetType(path) ?? type;
            }
            if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                GameObject go = Placeholders.CreatePrefab(name);
                return typeof(Component).IsAssignableFrom(type) ? go.GetComponent(type) : go;
            }
            if (type == typeof(TextAsset) || type.IsAbstract || !typeof(Object).IsAssignableFrom(type))
            {
                return null;
            }
            Object blank = (Object)Activator.CreateInstance(type, true);
            blank.name = name;
            return blank;
        }

        static string FindFile(string path)
        {
            string full = Path.Combine(rootPath, path);
            if (File.Exists(full))
            {
                return full;
            }
            string dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir))
            {
                return null;
            }
            string[] files = Directory.GetFiles(dir, Path.GetFileName(full) + ".*");
            Array.Sort(files, StringComparer.Ordinal);
            foreach (string f in files)
            {
                if (Path.GetFileNameWithoutExtension(f) == Path.GetFileName(full))
                {
                    return f;
                }
            }
            return null;
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            return new AsyncOperation { m_Done = true };
        }
    }

    public class TextAsset : Object
    {
        readonly byte[] m_Bytes;

        internal TextAsset(byte[] bytes)
        {
            m_Bytes = bytes;
        }

        public byte[] bytes { get { return (byte[])m_Bytes.Clone(); } }

        public string text { get { return Decode(m_Bytes); } }

        internal static string Decode(byte[] b)
        {
            int skip = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
            return Encoding.UTF8.GetString(b, skip, b.Length - skip);
        }

        public override string ToString()
        {
            return text;
        }
    }

    public class AssetBundle : Object
    {
        readonly Object m_Main;

        internal AssetBundle(string name)
        {
            this.name = name;
            m_Main = Placeholders.CreatePrefab(name);
        }

        public Object mainAsset { get { return m_Main; } }

        public Object[] LoadAll()
        {
            return new[] { m_Main };
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
        }
    }

    // Blank stand-ins for the scene and prefab content that is not part of the sources.
    internal static class Placeholders
    {
        const int DepthLimit = 6;

        // A missing prefab carries the game's script of its own name (Tutorial1), or of the game's name for a UI
        // prefab's script (NGUIOption for Option, NGUIOpeningManager for Opening, NGUIRewardObject for Reward_Object),
        // where the game has one; it then holds none of the scripts the code adds itself (a GetComponent of one answers null).
        internal static GameObject CreatePrefab(string name)
        {
            GameObject go = new GameObject(name, true) { m_Placeholder = true };
            string joined = name.Replace("_", "");
            foreach (string scriptName in new[] { name, "NGUI" + joined, "NGUI" + joined + "Manager" })
            {
                Type script = name.Length == 0 ? null : GameObject.TypeByName(scriptName);
                if (script != null && typeof(MonoBehaviour).IsAssignableFrom(script) && script.Assembly != typeof(Object).Assembly)
                {
                    go.AddComponent(script);
                    go.m_HoldsScript = true;
                    break;
                }
            }
            return go;
        }

        internal static GameObject CreateChild(GameObject parent, string name)
        {
            var go = new GameObject(name, parent.m_Asset) { m_Placeholder = true, m_Layer = parent.m_Layer };
            go.transform.LinkParent(parent.transform);
            return go;
        }

        // What a placeholder answers to GetComponent for a component it does not hold.
        internal static Component AddBlank(GameObject go, Type type)
        {
            if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type.ContainsGenericParameters)
            {
                return null;
            }
            return go.AddComponentInternal(type, c => FillComponent(c, 1, new HashSet<Type> { type }));
        }

        internal static void Fill(GameObject root)
        {
            var all = new List<GameObject>();
            root.Collect(all);
            foreach (GameObject go in all)
            {
                foreach (Component c in go.m_Components.ToArray())
                {
                    FillComponent(c, 0, new HashSet<Type> { c.GetType() });
                }
            }
        }

        static void FillComponent(Component c, int depth, HashSet<Type> path)
        {
            if (c is Transform || c.GetType().Assembly == typeof(Object).Assembly)
            {
                return;
            }
            FillFields(c, c, depth, path);
        }

        // The saved fields of a component or of a plain [Serializable] object saved in it (blanks under the component's object).
        static void FillFields(object target, Component c, int depth, HashSet<Type> path)
        {
            foreach (FieldInfo f in Serialization.Fields(target.GetType()))
            {
                Type ft = f.FieldType;
                bool list = ft.IsArray || (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>));
                int length;
                Resources.listLengths.TryGetValue(f.DeclaringType.Name + "." + f.Name, out length);
                object value = f.GetValue(target);
                // A list the script starts empty (= new List<...>()) is unset too: the art's list replaces it.
                if (value != null && !(list && length > 0 && ((System.Collections.ICollection)value).Count == 0))
                {
                    continue;
                }
                if (list)
                {
                    // An unset list of a placeholder is empty, or holds the blank elements its layout gives it.
                    Type element = ft.IsArray ? ft.GetElementType() : ft.GetGenericArguments()[0];
                    Array items = Array.CreateInstance(element, length);
                    for (int i = 0; i < length; i++)
                    {
                        items.SetValue(element.IsValueType ? Activator.CreateInstance(element) : Blank(c, element, f.Name + i, depth, path), i);
                    }
                    f.SetValue(target, ft.IsArray ? items : Activator.CreateInstance(ft, items));
                }
                else if (!f.IsDefined(typeof(HideInInspector), true))
                {
                    object blank = Blank(c, ft, f.Name, depth, path);
                    if (blank != null)
                    {
                        f.SetValue(target, blank);
                    }
                }
            }
        }

        // A blank object for a reference of the given type: a placeholder child, with the component where one is asked for.
        static object Blank(Component c, Type ft, string name, int depth, HashSet<Type> path)
        {
            if (ft == typeof(string))
            {
                return string.Empty;
            }
            if (ft == typeof(GameObject))
            {
                return CreateChild(c.gameObject, name);
            }
            if (Resources.sceneScript != null && Resources.sceneScript(ft))
            {
                // A part of a level refers to the level's own scene script, where the level (the part or one of its
                // parents: the level may already be put under the scene manager) carries it.
                for (Transform t = c.transform; t != null; t = t.parent)
                {
                    Component scene = t.gameObject.m_Components.Find(ft.IsInstanceOfType);
                    if (scene != null)
                    {
                        return scene;
                    }
                }
                return null;
            }
            // A field of a plain [Serializable] class is saved in place, its own fields with it: the engine never leaves it null.
            if (!typeof(Object).IsAssignableFrom(ft) && !ft.IsAbstract && ft.GetConstructor(Type.EmptyTypes) != null)
            {
                object plain = Activator.CreateInstance(ft);
                if (depth + 1 < DepthLimit && path.Add(ft))
                {
                    FillFields(plain, c, depth + 1, path);
                    path.Remove(ft);
                }
                return plain;
            }
            if (!typeof(Component).IsAssignableFrom(ft) || ft.IsAbstract || ft.ContainsGenericParameters)
            {
                return null;
            }
            GameObject go = CreateChild(c.gameObject, name);
            bool fill = depth + 1 < DepthLimit && !path.Contains(ft);
            return go.AddComponentInternal(ft, added =>
            {
                if (fill)
                {
                    path.Add(ft);
                    FillComponent(added, depth + 1, path);
                    path.Remove(ft);
                }
            });
        }
    }

    // The fields the engine would save with a scene or prefab: public or [SerializeField], of a serializable type.
    internal static class Serialization
    {
        static readonly Dictionary<Type, List<FieldInfo>> s_Fields = new Dictionary<Type, List<FieldInfo>>();

        internal static List<FieldInfo> Fields(Type type)
        {
            List<FieldInfo> list;
            if (s_Fields.TryGetValue(type, out list))
            {
                return list;
            }
            list = new List<FieldInfo>();
            for (Type t = type; t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool saved = (f.IsPublic && !f.IsDefined(typeof(NonSerializedAttribute), false)) || f.IsDefined(typeof(SerializeField), true);
                    if (saved && !f.IsInitOnly && IsSerializable(f.FieldType))
                    {
                        list.Add(f);
                    }
                }
            }
            s_Fields[type] = list;
            return list;
        }

        static bool IsSerializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
            {
                return true;
            }
            if (t.IsArray)
            {
                return t.GetArrayRank() == 1 && !t.GetElementType().IsArray && IsSerializable(t.GetElementType());
            }
            if (t.IsGenericType)
            {
                return t.GetGenericTypeDefinition() == typeof(List<>) && IsSerializable(t.GetGenericArguments()[0]);
            }
            if (t.Assembly == typeof(Object).Assembly)
            {
                return t.IsValueType;
            }
            return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsInterface && (t.Namespace == null || !t.Namespace.StartsWith("System"));
        }

        internal static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            if (from.GetType().Assembly == typeof(Object).Assembly)
            {
                return;
            }
            foreach (FieldInfo f in Fields(from.GetType()))
            {
                f.SetValue(to, Remap(f.GetValue(from), map));
            }
            Behaviour b = from as Behaviour;
            if (b != null)
            {
                ((Behaviour)to).m_Enabled = b.m_Enabled;
            }
        }

        static object Remap(object value, Dictionary<object, object> map)
        {
            object mapped;
            if (value is Object)
            {
                return map.TryGetValue(value, out mapped) ? mapped : value;
            }
            Array a = value as Array;
            if (a != null)
            {
                Array copy = (Array)a.Clone();
                if (!a.GetType().GetElementType().IsValueType)
                {
                    for (int i = 0; i < copy.Length; i++)
                    {
                        copy.SetValue(Remap(copy.GetValue(i), map), i);
                    }
                }
                return copy;
            }
            if (value is IList && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in (IList)value)
                {
                    copy.Add(Remap(item, map));
                }
                return copy;
            }
            return value;
        }
    }
}
