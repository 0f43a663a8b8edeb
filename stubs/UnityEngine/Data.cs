// Stand-in for Unity's PlayerPrefs (a JSON file PlayerPrefs.json in the working directory),
// JsonUtility (on Newtonsoft.Json: public and [SerializeField] fields, no properties) and
// Resources.Load (files under Resources/ beside the build: JSON assets and prefabs, blank
// .png sprites and .wav clips).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        const string FileName = "PlayerPrefs.json";
        internal static Dictionary<string, string> prefs;

        static Dictionary<string, string> Prefs => prefs ??= File.Exists(FileName)
            ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(FileName))
            : new Dictionary<string, string>();

        public static void SetString(string key, string value) => Prefs[key] = value;
        public static string GetString(string key) => Prefs.TryGetValue(key, out string value) ? value : "";
        public static void DeleteAll() => Prefs.Clear();
        public static void Save() => File.WriteAllText(FileName, JsonConvert.SerializeObject(Prefs, Formatting.Indented));
    }

    public static class JsonUtility
    {
        internal static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            ContractResolver = new FieldResolver(),
        };

        public static string ToJson(object obj) => JsonConvert.SerializeObject(obj, settings);
        public static T FromJson<T>(string json) => JsonConvert.DeserializeObject<T>(json, settings);
    }

    // Unity serializes fields only: public ones and [SerializeField] ones, not the engine's own.
    class FieldResolver : DefaultContractResolver
    {
        static readonly Type[] engineTypes = { typeof(object), typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(ScriptableObject) };

        protected override List<MemberInfo> GetSerializableMembers(Type type)
        {
            var fields = new List<MemberInfo>();
            for (Type t = type; t != null && !engineTypes.Contains(t); t = t.BaseType)
            {
                fields.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(f => (f.IsPublic || f.IsDefined(typeof(SerializeField)))));
            }
            return fields;
        }

        protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
        {
            JsonProperty property = base.CreateProperty(member, memberSerialization);
            // Readonly fields are read and written here too, whereas Unity's serializer leaves
            // readonly fields out.
            property.Readable = property.Writable = true;
            if (typeof(Object).IsAssignableFrom(property.PropertyType)) property.Converter = new AssetConverter();
            return property;
        }
    }

    // A field that holds a UnityEngine.Object is written as a path: inside the prefab being read, else under Resources.
    class AssetConverter : JsonConverter
    {
        internal static GameObject prefab;

        public override bool CanConvert(Type objectType) => typeof(Object).IsAssignableFrom(objectType);

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (!(reader.Value is string path)) return null;
            Transform inPrefab = prefab?.transform.Find(path);
            if (inPrefab == null) return Resources.Load(path);
            return objectType == typeof(GameObject) ? inPrefab.gameObject : inPrefab.gameObject.GetComponent(objectType);
        }

        /// <summary>
        /// An object reference is written as its name, whereas Unity's JsonUtility.ToJson writes it
        /// as an instance ID.
        /// </summary>
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) => writer.WriteValue(((Object)value).name);
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        // A path with no file gives null, as in Unity.
        public static Object Load(string path)
        {
            if (loaded.TryGetValue(path, out Object asset)) return asset;
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            string file = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            if (file == null) return null;
            switch (Path.GetExtension(file))
            {
                case ".png": asset = new Sprite(); break;
                case ".wav": asset = new AudioClip(); break;
                default: asset = Read(JObject.Parse(File.ReadAllText(file))); break;
            }
            asset.name = Path.GetFileName(path);
            return loaded[path] = asset;
        }

        // {"class": name, fields...} is a ScriptableObject; {"name", "components", "children"} is a prefab.
        static Object Read(JObject json)
        {
            JsonSerializer serializer = JsonSerializer.Create(JsonUtility.settings);
            if (json["class"] != null)
            {
                var asset = (Object)Activator.CreateInstance(TypeNamed((string)json["class"]), true);
                serializer.Populate(json.CreateReader(), asset);
                return asset;
            }
            var fields = new List<(Component, JObject)>();
            GameObject root = Prefab(json, null, fields);
            AssetConverter.prefab = root;
            try
            {
                foreach (var (component, values) in fields) serializer.Populate(values.CreateReader(), component);
            }
            finally { AssetConverter.prefab = null; }
            return root;
        }

        static GameObject Prefab(JObject json, Transform parent, List<(Component, JObject)> fields)
        {
            var g = new GameObject((string)json["name"]);
            Engine.objects.Remove(g);
            g.asset = true;
            g.transform.SetParent(parent, false);
            foreach (var component in (JObject)json["components"] ?? new JObject())
            {
                fields.Add((g.AddComponent(TypeNamed(component.Key)), (JObject)component.Value));
            }
            foreach (JObject child in (JArray)json["children"] ?? new JArray()) Prefab(child, g.transform, fields);
            return g;
        }

        static Type TypeNamed(string name) => Engine.GameTypes().First(t => t.FullName == name);
    }
}
