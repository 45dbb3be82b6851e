// Stand-in for the Unity engine (no engine here): Resources read from the Resources folder beside the program,
// and the text the screen command prints.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
        static readonly Type[] art = { typeof(Sprite), typeof(Texture), typeof(Texture2D), typeof(AudioClip), typeof(Material), typeof(Font), typeof(GUISkin) };

        static string Folder { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        internal static void Clear() { loaded.Clear(); }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        /// <summary>A settings asset from path.json, a TextAsset from the file, a prefab from path.prefab, a blank placeholder for art; else null.</summary>
        public static Object Load(string path, Type type)
        {
            var key = path + "|" + type.FullName;
            if (loaded.TryGetValue(key, out var cached) && cached)
                return cached;
            var file = Path.Combine(Folder, path);
            Object result = null;
            // A prefab is built here from a text file that names its components and field values,
            // where Unity loads a serialized prefab asset.
            if (type.IsAssignableFrom(typeof(GameObject)) && File.Exists(file + ".prefab"))
                result = Prefab(path, File.ReadAllLines(file + ".prefab"));
            else if (File.Exists(file + ".json") && SettingsType(path, type, File.ReadAllText(file + ".json")) is Type settings)
            {
                result = ScriptableObject.CreateInstance(settings);
                JsonConvert.PopulateObject(File.ReadAllText(file + ".json"), result, new JsonSerializerSettings { ContractResolver = new SerializedFields() });
            }
            else if (type.IsAssignableFrom(typeof(TextAsset)) && TextFile(file) is string text)
                result = new TextAsset(File.ReadAllText(text)) { name = Path.GetFileName(path) };
            else if (art.Any(a => type.IsAssignableFrom(a) && type != typeof(Object)) && !type.IsAbstract)
            {
                // Art comes back as a blank object of the asked type, named after the path, with
                // no image, sound or font data in it, where Unity returns the imported asset.
                result = (Object)Activator.CreateInstance(type);
                result.name = path;
            }
            if (result != null)
                loaded[key] = result;
            return result;
        }

        /// <summary>The asset's type: the one asked for, else the one its "m_Script" names, else the one named like the file.</summary>
        static Type SettingsType(string path, Type type, string json)
        {
            if (typeof(ScriptableObject).IsAssignableFrom(type) && !type.IsAbstract)
                return type;
            if (type != typeof(Object))
                return null;
            var script = Newtonsoft.Json.Linq.JObject.Parse(json).Value<string>("m_Script");
            var found = Player.FindType(script ?? Path.GetFileName(path));
            return found != null && typeof(ScriptableObject).IsAssignableFrom(found) ? found : null;
        }

        /// <summary>What Unity serializes: public fields and [SerializeField] ones.</summary>
        class SerializedFields : Newtonsoft.Json.Serialization.DefaultContractResolver
        {
            protected override List<System.Reflection.MemberInfo> GetSerializableMembers(Type objectType)
            {
                return Filler.SerializedFields(objectType).Cast<System.Reflection.MemberInfo>().ToList();
            }

            protected override Newtonsoft.Json.Serialization.JsonProperty CreateProperty(System.Reflection.MemberInfo member, MemberSerialization memberSerialization)
            {
                var property = base.CreateProperty(member, memberSerialization);
                property.Writable = true;
                return property;
            }
        }

        static string TextFile(string file)
        {
            if (File.Exists(file))
                return file;
            return new[] { ".txt", ".json", ".bytes", ".xml" }.Select(e => file + e).FirstOrDefault(File.Exists);
        }

        /// <summary>A prefab: its components one a line, "child/path: Component, ..." lines for the objects under it
        /// ("child/path (inactive): ..." for one that starts inactive), and [child/path/]Component.field = value lines.</summary>
        static GameObject Prefab(string path, string[] lines)
        {
            var go = new GameObject(Path.GetFileName(path), true);
            var settings = new List<string>();
            foreach (var raw in lines.Select(l => l.Trim()).Where(l => l.Length > 0 && !l.StartsWith("#")))
            {
                int colon = raw.IndexOf(':');
                if (raw.Contains("="))
                    settings.Add(raw);
                else if (colon >= 0)
                {
                    var child = go;
                    var objectPath = raw.Substring(0, colon).Trim();
                    bool inactive = objectPath.EndsWith("(inactive)");
                    objectPath = objectPath.Replace("(inactive)", "").Trim();
                    foreach (var part in objectPath.Split('/'))
                    {
                        var next = child.transform.children.FirstOrDefault(c => c.name == part)?.gameObject;
                        if (next == null)
                        {
                            next = new GameObject(part, true);
                            next.transform.SetParent(child.transform, false);
                        }
                        child = next;
                    }
                    foreach (var name in raw.Substring(colon + 1).Split(',').Select(n => n.Trim()).Where(n => n.Length > 0))
                        AddNamed(child, name, path);
                    child.activeSelfFlag = !inactive;
                }
                else
                    AddNamed(go, raw, path);
            }
            var tree = go.GetComponentsInChildren(typeof(Component), true).ToList();
            foreach (var c in tree)
                c.gameObject.isSceneObject = true;
            foreach (var c in tree)
                Filler.FillComponent(c);
            foreach (var s in settings)
            {
                // "child/path/Component.field = value" sets the field on that child's component.
                int slash = s.Substring(0, s.IndexOf('=')).LastIndexOf('/');
                var scope = slash < 0 ? go : go.transform.Find(s.Substring(0, slash)).gameObject;
                Player.Apply(s.Substring(slash + 1), scope.GetComponentsInChildren(typeof(Component), true));
            }
            return go;
        }

        static void AddNamed(GameObject go, string component, string path)
        {
            if (Player.FindType(component) is Type t)
                go.AddComponent(t);
            else
                Debug.LogError("Prefab " + path + ": no component " + component);
        }

        /// <summary>
        /// Nothing is unloaded here and the operation is already done, where Unity frees
        /// unreferenced assets over the following frames.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true }; }
    }

    /// <summary>What the screen command prints: the open scene's active objects with the texts they show.</summary>
    internal static class ScreenDump
    {
        internal static string Describe()
        {
            var sb = new StringBuilder();
            sb.AppendLine("== " + Player.SceneName + " ==");
            foreach (var go in Player.AllObjects())
            {
                if (!go.activeInHierarchy)
                    continue;
                int depth = 0;
                for (var t = go.transform.parent; t != null; t = t.parent)
                    depth++;
                var texts = go.components.Select(Shown).Where(s => !string.IsNullOrEmpty(s)).ToList();
                sb.Append(new string(' ', depth * 2)).Append(go.name);
                if (texts.Count > 0)
                    sb.Append(": ").Append(string.Join(" | ", texts.Select(s => "\"" + s.Replace("\n", "\\n") + "\"")));
                sb.AppendLine();
            }
            return sb.ToString();
        }

        static string Shown(Component c)
        {
            switch (c)
            {
                case UI.Text t when t.enabled:
                    return t.text;
                case UI.InputField f:
                    return f.text;
                case TextMesh m:
                    return m.text;
                default:
                    return null;
            }
        }
    }
}
