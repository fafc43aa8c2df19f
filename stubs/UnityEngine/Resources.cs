// Stands in for the Unity engine's Resources folder (not rebuilt here): assets registered in code by the host
// (prefabs, placeholder sprites and clips), else the JSON assets of EngineHost.ResourcesFolder, one a file:
// { "key": "<what the code loads>", "type": "<type name>", "fields": { "<field>": value, ... } }, where a field of a
// UnityEngine.Object type (at any depth) holds the key of the asset it refers to.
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
	public static class Resources
	{
		internal static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();
		static Dictionary<string, (string type, JObject fields, string file)> index;
		static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

		static readonly HashSet<string> failed = new HashSet<string>();
		internal static void ClearIndex() { index = null; cache.Clear(); failed.Clear(); }

		public static Object Load(string path) => Load(path, typeof(Object));
		public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
		/// <summary>The registered asset or the JSON asset with that key, if it is (or, for a prefab, has) a systemTypeInstance; else null.</summary>
		public static Object Load(string path, Type systemTypeInstance)
		{
			Object o = Find(path);
			if (o == null) return null;
			if (systemTypeInstance.IsInstanceOfType(o)) return o;
			if (o is GameObject go && typeof(Component).IsAssignableFrom(systemTypeInstance)) return go.GetComponent(systemTypeInstance);
			return null;
		}

		static Object Find(string key)
		{
			if (key == null) return null;
			if (registered.TryGetValue(key, out Object r) && r != null) return r;
			if (cache.TryGetValue(key, out Object c) && c != null) return c;
			BuildIndex();
			if (failed.Contains(key) || !index.TryGetValue(key, out var entry)) return null;
			Object made = Create(key, entry.type, entry.fields, entry.file);
			if (made == null) failed.Add(key);
			return made;
		}

		static void BuildIndex()
		{
			if (index != null) return;
			index = new Dictionary<string, (string, JObject, string)>();
			string folder = Engine.resourcesFolder;
			if (string.IsNullOrEmpty(folder) || !Directory.Exists(folder)) return;
			foreach (string file in Directory.GetFiles(folder, "*.json", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal)) {
				try {
					JObject j = JObject.Parse(File.ReadAllText(file));
					string key = (string)j["key"];
					if (key == null) { Debug.LogError("Resources: " + file + " has no key"); continue; }
					if (index.ContainsKey(key)) Debug.LogWarning("Resources: key " + key + " is in two files; " + file + " is ignored");
					else index[key] = ((string)j["type"], j["fields"] as JObject ?? new JObject(), file);
				} catch (JsonException e) {
					Debug.LogError("Resources: " + file + ": " + e.Message);
				}
			}
		}

		static Object Create(string key, string typeName, JObject fields, string file)
		{
			Type type = FindType(typeName);
			// Components and GameObjects cannot come from JSON here, unlike Unity, which loads a
			// prefab in a Resources folder as a GameObject. Here a prefab reaches Load only
			// through the registered table.
			if (type == null || !typeof(Object).IsAssignableFrom(type) || type.IsAbstract || typeof(Component).IsAssignableFrom(type) || type == typeof(GameObject)) {
				Debug.LogError("Resources: " + file + ": type " + typeName + " is not an asset type");
				return null;
			}
			Object asset = typeof(ScriptableObject).IsAssignableFrom(type) ? ScriptableObject.CreateRaw(type) : (Object)Activator.CreateInstance(type, true);
			asset.name = Path.GetFileName(key);
			cache[key] = asset;        // before the fields, so assets may refer to each other
			JsonSerializer serializer = JsonSerializer.Create(settings);
			foreach (JProperty p in fields.Properties()) {
				FieldInfo f = FindField(type, p.Name);
				if (f == null) { Debug.LogWarning("Resources: " + file + ": " + type.Name + " has no field " + p.Name); continue; }
				try {
					f.SetValue(asset, p.Value.ToObject(f.FieldType, serializer));
				} catch (Exception e) when (e is JsonException || e is ArgumentException || e is FormatException || e is InvalidCastException) {
					Debug.LogError("Resources: " + file + ": field " + p.Name + ": " + e.Message);
				}
			}
			(asset as ScriptableObject)?.Enable();
			return asset;
		}

		static FieldInfo FindField(Type type, string name) => Serialization.SerializedFields(type, true).FirstOrDefault(f => f.Name == name);

		static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
		internal static Type FindType(string name)
		{
			if (string.IsNullOrEmpty(name)) return null;
			if (types.TryGetValue(name, out Type t)) return t;
			// the game's assemblies first, the engine stand-in's last
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies().OrderBy(x => x == typeof(Object).Assembly ? 1 : 0)) {
				if (Serialization.IsLibrary(a)) continue;
				Type[] all;
				try { all = a.GetTypes(); } catch (ReflectionTypeLoadException e) { all = e.Types.Where(x => x != null).ToArray(); }
				t = all.FirstOrDefault(x => x.FullName == name) ?? all.FirstOrDefault(x => x.Name == name);
				if (t != null) break;
			}
			if (t != null) types[name] = t;
			return t;
		}

		static readonly JsonSerializerSettings settings = new JsonSerializerSettings {
			ContractResolver = new FieldResolver(),
			Converters = { new AssetReferenceConverter(), new LayerMaskConverter() },
			ObjectCreationHandling = ObjectCreationHandling.Replace,
		};

		/// <summary>Serializes as Unity does: public and [SerializeField] fields; no properties.</summary>
		class FieldResolver : DefaultContractResolver
		{
			protected override List<MemberInfo> GetSerializableMembers(Type objectType)
			{
				if (Serialization.IsLibrary(objectType.Assembly))
					return base.GetSerializableMembers(objectType);
				return Serialization.SerializedFields(objectType, true).Cast<MemberInfo>().ToList();
			}
			protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
			{
				JsonProperty p = base.CreateProperty(member, memberSerialization);
				p.Readable = true; p.Writable = true;
				return p;
			}
		}

		/// <summary>A LayerMask is written as its int value.</summary>
		class LayerMaskConverter : JsonConverter
		{
			public override bool CanConvert(Type objectType) => objectType == typeof(LayerMask);
			public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
				=> (LayerMask)(reader.TokenType == JsonToken.StartObject ? (int)JObject.Load(reader)["value"] : Convert.ToInt32(reader.Value));
			public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) => writer.WriteValue(((LayerMask)value).value);
		}

		/// <summary>A field of a UnityEngine.Object type holds the referenced asset's key.</summary>
		class AssetReferenceConverter : JsonConverter
		{
			public override bool CanConvert(Type objectType) => typeof(Object).IsAssignableFrom(objectType);
			public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
			{
				if (reader.TokenType == JsonToken.Null) return null;
				if (reader.TokenType != JsonToken.String) throw new JsonSerializationException("a reference to a " + objectType.Name + " must be an asset key (a string)");
				string key = (string)reader.Value;
				Object o = Load(key, objectType);
				return o;
			}
			public override bool CanWrite => false;
			public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) => throw new NotSupportedException();
		}
	}
}
