// Engine stand-in: Resources read from the Resources folder beside the running program: text
// assets, blank placeholders for missing art, and .prefab JSON views loaded as templates.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        static readonly string[] artExtensions = { ".png", ".jpg", ".wav", ".mp3", ".ogg", ".ttf", ".otf" };

        /// <summary>
        /// Unity packs Resources assets into the build; this stub reads loose files from a
        /// Resources folder under the program's base directory at load time.
        /// </summary>
        static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        public static Object Load(string path)
        {
            return Load<Object>(path);
        }

        public static T Load<T>(string path) where T : Object
        {
            string key = typeof(T).Name + ":" + path;
            Object cached;
            if (cache.TryGetValue(key, out cached)) return (T)cached;
            Object asset = LoadAsset<T>(path);
            cache[key] = asset;
            return (T)asset;
        }

        static Object LoadAsset<T>(string path) where T : Object
        {
            string file = FindFile(path);
            string name = Path.GetFileName(path);
            bool isPrefab = file != null && file.EndsWith(".prefab");
            if (isPrefab && typeof(T).IsAssignableFrom(typeof(GameObject))) return PrefabLoader.Load(file);
            if (typeof(T) == typeof(TextAsset) || (typeof(T) == typeof(Object) && file != null && !isPrefab && !IsArt(file)))
            {
                if (file == null || isPrefab) return null;
                return new TextAsset { name = name, data = File.ReadAllBytes(file) };
            }
            // Unity returns null for a path with no asset, but here a Sprite, Font, AudioClip,
            // Texture or Texture2D request always gets a blank placeholder named after the path,
            // and the content of an existing art file is never read.
            return Texture.Placeholder<T>(name);
        }

        static bool IsArt(string file) { return Array.IndexOf(artExtensions, Path.GetExtension(file)) >= 0; }

        static string FindFile(string path)
        {
            string dir = Path.Combine(Root, Path.GetDirectoryName(path) ?? string.Empty);
            if (!Directory.Exists(dir)) return null;
            string name = Path.GetFileName(path);
            foreach (string file in Directory.GetFiles(dir))
            {
                if (Path.GetFileNameWithoutExtension(file) == name) return file;
            }
            return null;
        }

        /// <summary>Every asset of the type in the folder; art files give named placeholders.</summary>
        public static T[] LoadAll<T>(string path) where T : Object
        {
            List<T> list = new List<T>();
            string dir = Path.Combine(Root, path);
            if (!Directory.Exists(dir)) return list.ToArray();
            string[] files = Directory.GetFiles(dir);
            Array.Sort(files, StringComparer.Ordinal);
            foreach (string file in files)
            {
                T asset = Load<T>(Path.Combine(path, Path.GetFileNameWithoutExtension(file)));
                if (asset != null) list.Add(asset);
            }
            return list.ToArray();
        }

        public static T GetBuiltinResource<T>(string path) where T : Object
        {
            // Unity returns its built-in asset; here the result is only a blank placeholder named
            // after the file, or null for a type Placeholder does not make.
            return Texture.Placeholder<T>(Path.GetFileNameWithoutExtension(path));
        }
    }

    /// <summary>
    /// Reads a prefab view: { name, active, tag, components: [{ type, fields... }], children: [...] }.
    /// A GameObject, Transform or component field takes a path inside the prefab ("" is the root);
    /// other asset fields take a resource path, a prefab written "@Prefabs/Name". A field whose
    /// name is taken by the entry's own keys ("type") goes in a "fields" object.
    /// </summary>
    static class PrefabLoader
    {
        static readonly JsonDocumentOptions options = new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true };

        /// <summary>
        /// Unity prefabs are its own serialized assets; here one is built from the JSON view, and
        /// component fields and click bindings are applied only after the whole tree exists, so a
        /// path can name any object in the prefab, including ones listed later, while Animator
        /// settings are applied at once.
        /// </summary>
        internal static GameObject Load(string file)
        {
            using (JsonDocument document = JsonDocument.Parse(File.ReadAllText(file), options))
            {
                List<Action> bindings = new List<Action>();
                GameObject root = Build(document.RootElement.Clone(), null, bindings);
                foreach (Action bind in bindings) bind();
                return root;
            }
        }

        static GameObject Build(JsonElement json, GameObject parent, List<Action> bindings)
        {
            string name = json.GetProperty("name").GetString();
            GameObject go = new GameObject(name, false, false);
            JsonElement value;
            if (json.TryGetProperty("active", out value)) go.activeSelfValue = value.GetBoolean();
            if (json.TryGetProperty("tag", out value)) go.tag = value.GetString();
            if (parent != null) go.transform.SetParentInternal(parent.transform, false);
            GameObject root = parent == null ? go : parent.transform.root().gameObject;
            if (json.TryGetProperty("components", out value))
            {
                foreach (JsonElement entry in value.EnumerateArray())
                {
                    AddComponent(go, root ?? go, entry, bindings);
                }
            }
            if (json.TryGetProperty("children", out value))
            {
                foreach (JsonElement child in value.EnumerateArray()) Build(child, go, bindings);
            }
            return go;
        }

        static void AddComponent(GameObject go, GameObject root, JsonElement entry, List<Action> bindings)
        {
            string typeName = entry.GetProperty("type").GetString();
            Type type = FindType(typeName);
            Component component;
            if (type == typeof(Transform)) component = go.transform;
            else if (type == typeof(RectTransform))
            {
                if (!(go.transform is RectTransform)) go.ReplaceTransform(new RectTransform());
                component = go.transform;
            }
            else
            {
                if ((typeof(Graphic).IsAssignableFrom(type) || typeof(Selectable).IsAssignableFrom(type) || type == typeof(Canvas)) && !(go.transform is RectTransform))
                {
                    go.ReplaceTransform(new RectTransform());
                }
                component = (Component)Activator.CreateInstance(type, true);
                go.AttachComponent(component);
            }
            List<JsonProperty> properties = new List<JsonProperty>();
            foreach (JsonProperty property in entry.EnumerateObject())
            {
                if (property.Name != "type" && property.Name != "fields") properties.Add(property);
            }
            JsonElement fields;
            if (entry.TryGetProperty("fields", out fields)) properties.AddRange(fields.EnumerateObject());
            foreach (JsonProperty property in properties)
            {
                JsonElement json = property.Value;
                Component target = component;
                if (component is Animator && SetAnimator((Animator)component, property.Name, json)) continue;
                if (component is Button && property.Name == "onClick")
                {
                    bindings.Add(() => BindClicks(((Button)target).onClick, root, json));
                    continue;
                }
                MemberInfo member = FindMember(type, property.Name);
                if (member == null) throw new InvalidDataException(typeName + " has no member " + property.Name);
                Type memberType = member is FieldInfo ? ((FieldInfo)member).FieldType : ((PropertyInfo)member).PropertyType;
                bindings.Add(() =>
                {
                    object converted = Convert(json, memberType, root);
                    if (member is FieldInfo) ((FieldInfo)member).SetValue(target, converted);
                    else ((PropertyInfo)member).SetValue(target, converted);
                });
            }
        }

        static Type FindType(string name)
        {
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                foreach (Type type in assembly.GetTypes())
                {
                    if (type.Name == name && typeof(Component).IsAssignableFrom(type)) return type;
                }
            }
            throw new InvalidDataException("Unknown component type " + name);
        }

        static MemberInfo FindMember(Type type, string name)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                FieldInfo field = t.GetField(name, flags);
                if (field != null) return field;
                PropertyInfo property = t.GetProperty(name, flags);
                if (property != null && property.CanWrite) return property;
            }
            return null;
        }

        static bool SetAnimator(Animator animator, string name, JsonElement json)
        {
            switch (name)
            {
                case "default":
                    animator.defaultState = json.GetString();
                    return true;
                case "triggers":
                    foreach (JsonProperty trigger in json.EnumerateObject()) animator.triggers[trigger.Name] = trigger.Value.GetString();
                    return true;
                case "clips":
                    foreach (JsonProperty clip in json.EnumerateObject())
                    {
                        AnimationClip data = new AnimationClip { name = clip.Name, length = clip.Value.GetProperty("length").GetSingle() };
                        JsonElement loop;
                        data.isLooping = clip.Value.TryGetProperty("loop", out loop) && loop.GetBoolean();
                        JsonElement events;
                        if (clip.Value.TryGetProperty("events", out events))
                        {
                            foreach (JsonElement e in events.EnumerateArray())
                            {
                                JsonElement arg;
                                data.events.Add(new AnimationEvent
                                {
                                    time = e.GetProperty("time").GetSingle(),
                                    functionName = e.GetProperty("function").GetString(),
                                    argument = e.TryGetProperty("arg", out arg) ? Plain(arg) : null
                                });
                            }
                        }
                        data.events.Sort((a, b) => a.time.CompareTo(b.time));
                        animator.clips[clip.Name] = data;
                    }
                    return true;
            }
            return false;
        }

        static void BindClicks(UnityEvent onClick, GameObject root, JsonElement json)
        {
            foreach (JsonElement call in json.EnumerateArray())
            {
                GameObject target = FindPath(root, call.GetProperty("target").GetString());
                JsonElement arg;
                onClick.persistentCalls.Add(new PersistentCall
                {
                    target = target.GetComponent(call.GetProperty("component").GetString()),
                    methodName = call.GetProperty("method").GetString(),
                    argument = call.TryGetProperty("arg", out arg) ? Plain(arg) : null
                });
            }
        }

        static object Plain(JsonElement json)
        {
            switch (json.ValueKind)
            {
                case JsonValueKind.String: return json.GetString();
                case JsonValueKind.Number: return json.GetDouble();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                default: return null;
            }
        }

        static GameObject FindPath(GameObject root, string path)
        {
            if (path == string.Empty) return root;
            Transform found = root.transform.Find(path);
            if (found == null) throw new InvalidDataException(root.name + " has no child " + path);
            return found.gameObject;
        }

        static object Convert(JsonElement json, Type type, GameObject root)
        {
            if (json.ValueKind == JsonValueKind.Null) return null;
            if (type.IsArray)
            {
                Type element = type.GetElementType();
                List<JsonElement> items = new List<JsonElement>(json.EnumerateArray());
                Array array = Array.CreateInstance(element, items.Count);
                for (int i = 0; i < items.Count; i++) array.SetValue(Convert(items[i], element, root), i);
                return array;
            }
            if (type == typeof(string)) return json.GetString();
            if (type == typeof(bool)) return json.GetBoolean();
            if (type == typeof(int)) return json.GetInt32();
            if (type == typeof(float)) return json.GetSingle();
            if (type.IsEnum) return Enum.Parse(type, json.GetString());
            if (type == typeof(Vector2)) return new Vector2(Float(json, "x"), Float(json, "y"));
            if (type == typeof(Vector3)) return new Vector3(Float(json, "x"), Float(json, "y"), Float(json, "z"));
            if (type == typeof(Color)) return new Color(Float(json, "r"), Float(json, "g"), Float(json, "b"), json.TryGetProperty("a", out _) ? Float(json, "a") : 1);
            string text = json.GetString();
            if (type == typeof(GameObject))
            {
                return text.StartsWith("@") ? Resources.Load<GameObject>(text.Substring(1)) : FindPath(root, text);
            }
            if (typeof(Component).IsAssignableFrom(type)) return FindPath(root, text).GetComponent(type);
            MethodInfo load = typeof(Resources).GetMethod("Load", 1, new[] { typeof(string) }).MakeGenericMethod(type);
            return load.Invoke(null, new object[] { text });
        }

        static float Float(JsonElement json, string name)
        {
            JsonElement value;
            return json.TryGetProperty(name, out value) ? value.GetSingle() : 0;
        }
    }

    static class TransformExtensions
    {
        internal static Transform root(this Transform t)
        {
            while (t.parent != null) t = t.parent;
            return t;
        }
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        /// <summary>Public fields of [Serializable] classes, arrays, nested classes and vectors.</summary>
        public static T FromJson<T>(string json)
        {
            // System.Text.Json differs from Unity's JsonUtility here: public properties are set,
            // though Unity ignores them; private fields marked SerializeField stay at their
            // defaults, though Unity fills them; and nested classes need no Serializable
            // attribute.
            return JsonSerializer.Deserialize<T>(json, options);
        }
    }
}
