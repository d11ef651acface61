// Stand-in for Unity's Resources: assets read from the build's Resources folder (src/Resources/ copied beside the game).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
	/// <summary>
	/// A text file loads as a TextAsset; a JSON file as a ScriptableObject of the asked type, or as a
	/// prefab: { "components": [type names], "active": bool, "children": [{ "name": ..., ... }],
	/// "fields": { name: value }, "events": { event: "ComponentType.Method" or "ComponentType.Method(argument)" } }.
	/// A prefab is built as a placeholder: each null serialized reference field of a component it
	/// names gets a blank child holding the field's type. A prefab, sprite or other art asked for
	/// without a file is a blank placeholder of the asked type.
	/// </summary>
	public static class Resources
	{
		static readonly Dictionary<(string, Type), Object> s_Loaded = new Dictionary<(string, Type), Object>();

		static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

		/// <summary>As asset names in Unity, a path matches whatever its case.</summary>
		static string FindFile(string path)
		{
			string dir = Root;
			if (!Directory.Exists(dir))
			{
				return null;
			}
			foreach (string part in (Path.GetDirectoryName(path) ?? string.Empty).Split('/', '\\').Where(p => p.Length > 0))
			{
				string[] dirs = Directory.GetDirectories(dir).OrderBy(d => d, StringComparer.Ordinal).ToArray();
				dir = dirs.FirstOrDefault(d => Path.GetFileName(d) == part) ?? dirs.FirstOrDefault(d => string.Equals(Path.GetFileName(d), part, StringComparison.OrdinalIgnoreCase));
				if (dir == null)
				{
					return null;
				}
			}
			string file = Path.GetFileName(path);
			string[] files = Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal).ToArray();
			return files.FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == file) ?? files.FirstOrDefault(f => string.Equals(Path.GetFileNameWithoutExtension(f), file, StringComparison.OrdinalIgnoreCase));
		}

		public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

		public static Object Load(string path, Type systemTypeInstance)
		{
			if (s_Loaded.TryGetValue((path, systemTypeInstance), out Object cached) && cached)
			{
				return cached;
			}
			Object asset = LoadFile(FindFile(path), path, systemTypeInstance);
			if (asset != null)
			{
				s_Loaded[(path, systemTypeInstance)] = asset;
			}
			return asset;
		}

		public static T[] LoadAll<T>(string path) where T : Object
		{
			string dir = Path.Combine(Root, path);
			if (!Directory.Exists(dir))
			{
				return new T[0];
			}
			return Directory.GetFiles(dir).OrderBy(f => f).Select(f => Load<T>(Path.Combine(path, Path.GetFileNameWithoutExtension(f)))).Where(a => a != null).ToArray();
		}

		static Object LoadFile(string file, string path, Type type)
		{
			string name = Path.GetFileName(path);
			string text = file != null ? File.ReadAllText(file) : null;
			// A text file asked for as any asset is a TextAsset, as Unity imports it.
			if (type == typeof(TextAsset) || type == typeof(Object) && file != null && Path.GetExtension(file) != ".json")
			{
				return text != null ? new TextAsset(text) { name = name } : null;
			}
			if (typeof(ScriptableObject).IsAssignableFrom(type))
			{
				if (text == null)
				{
					return null;
				}
				// As when Unity loads an asset: the data is read first, then Awake and OnEnable run.
				var asset = (ScriptableObject)Activator.CreateInstance(type, true);
				JsonUtility.FromJsonOverwrite(text, asset);
				LoadReferences(asset, JObject.Parse(text));
				asset.name = name;
				Messages.SendAsset(asset, "Awake");
				Messages.SendAsset(asset, "OnEnable");
				return asset;
			}
			if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
			{
				GameObject prefab = BuildPrefab(name, text != null ? JObject.Parse(text) : new JObject());
				return type == typeof(GameObject) ? prefab : prefab.GetComponent(type);
			}
			if (type.IsAbstract || type.GetConstructor(Type.EmptyTypes) == null)
			{
				return null;
			}
			Object blank = (Object)Activator.CreateInstance(type);
			blank.name = name;
			return blank;
		}

		/// <summary>Builds an asset GameObject (outside every scene) from a prefab description.</summary>
		static GameObject BuildPrefab(string name, JObject description)
		{
			GameObject prefab = Build(name, description);
			prefab.m_Asset = true;
			foreach (Transform t in prefab.GetComponentsInChildren<Transform>(true))
			{
				Player.Unregister(t.gameObject);
			}
			return prefab;
		}

		/// <summary>
		/// Builds a GameObject from a description, then wires its "events": { "onClick":
		/// "ComponentType.Method" } (or a list of them) to a method of a component on it or above it,
		/// as a serialized persistent call; "ComponentType.Method(argument)" gives the call a fixed
		/// argument, and "PATH/ComponentType.Method" (or "PATH/GameObject.SetActive(true)") calls the
		/// object at that path from the root.
		/// </summary>
		internal static GameObject Build(string name, JObject description)
		{
			var built = new List<(GameObject, JObject)>();
			GameObject go = BuildObject(name, description, built);
			foreach (var (target, part) in built)
			{
				foreach (JProperty wiring in (part["events"] as JObject)?.Properties() ?? Enumerable.Empty<JProperty>())
				foreach (string wired in wiring.Value is JArray calls ? calls.Values<string>() : new[] { (string)wiring.Value })
				{
					int open = wired.IndexOf('(');
					string call = open < 0 ? wired : wired.Substring(0, open);
					int dot = call.LastIndexOf('.');
					int slash = call.LastIndexOf('/', dot);
					Transform from = slash < 0 ? target.transform : go.transform.Find(call.Substring(0, slash)) ?? throw new ArgumentException("No object " + call);
					Type ownerType = FindType(call.Substring(slash + 1, dot - slash - 1)) ?? throw new ArgumentException("No component type " + call);
					Object owner = ownerType == typeof(GameObject) ? from.gameObject : null;
					for (Transform t = from; (object)t != null && owner == null; t = t.m_Parent)
					{
						owner = t.gameObject.GetComponent(ownerType);
					}
					if (owner == null)
					{
						throw new ArgumentException("No " + ownerType + " on or above " + target.name);
					}
					UnityEngine.Events.UnityEventBase unityEvent = target.m_Components.Select(c => EventOf(c, wiring.Name)).FirstOrDefault(e => e != null) ?? throw new ArgumentException("No event " + wiring.Name + " on " + target.name);
					unityEvent.m_PersistentCalls.Add(new UnityEngine.Events.PersistentCall { target = owner, methodName = call.Substring(dot + 1), argument = open < 0 ? null : wired.Substring(open + 1, wired.Length - open - 2) });
				}
			}
			return go;
		}

		static UnityEngine.Events.UnityEventBase EventOf(Component component, string member)
		{
			const System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic;
			object value = component.GetType().GetProperty(member, flags)?.GetValue(component) ?? component.GetType().GetField(member, flags)?.GetValue(component);
			return value as UnityEngine.Events.UnityEventBase;
		}

		static GameObject BuildObject(string name, JObject description, List<(GameObject, JObject)> built)
		{
			var go = new GameObject(name, (bool?)description["active"] ?? true, false);
			built.Add((go, description));
			foreach (string typeName in description["components"]?.Values<string>() ?? Enumerable.Empty<string>())
			{
				Type type = FindType(typeName) ?? throw new ArgumentException("No component type " + typeName);
				go.AddComponentSilently(type);
			}
			foreach (JObject child in description["children"]?.Children<JObject>() ?? Enumerable.Empty<JObject>())
			{
				BuildObject((string)child["name"], child, built).transform.SetParentRaw(go.transform);
			}
			// A field given null stays empty, with no placeholder.
			foreach (JProperty value in (description["fields"] as JObject)?.Properties() ?? Enumerable.Empty<JProperty>())
			{
				if (value.Value.Type != JTokenType.Null)
				{
					SetField(go, value.Name, value.Value);
				}
			}
			var described = ((description["fields"] as JObject)?.Properties() ?? Enumerable.Empty<JProperty>()).Select(p => p.Name).ToList();
			foreach (Component component in go.m_Components.ToArray())
			{
				FillReferences(component, new List<Type> { component.GetType() }, described);
				FillDefaults(component, 0);
			}
			return go;
		}

		/// <summary>
		/// An asset's references to other assets (fields, arrays and lists of them, and those of the
		/// serialized items of its lists) are their Resources paths.
		/// </summary>
		static void LoadReferences(object asset, JObject data)
		{
			foreach (var field in Cloning.SerializedFields(asset.GetType()))
			{
				Type type = field.FieldType;
				Type element = type.IsArray ? type.GetElementType() : type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) ? type.GetGenericArguments()[0] : null;
				JToken value = data[field.Name];
				if (value == null)
				{
					continue;
				}
				if (typeof(Object).IsAssignableFrom(type) && value.Type == JTokenType.String)
				{
					field.SetValue(asset, Load((string)value, type));
				}
				else if (element != null && typeof(Object).IsAssignableFrom(element) && value is JArray paths)
				{
					Array loaded = Array.CreateInstance(element, paths.Count);
					for (int i = 0; i < paths.Count; i++)
					{
						loaded.SetValue(Load((string)paths[i], element), i);
					}
					field.SetValue(asset, type.IsArray ? loaded : Activator.CreateInstance(type, loaded));
				}
				else if (element != null && !element.IsValueType && element != typeof(string) && value is JArray items && field.GetValue(asset) is System.Collections.IList list)
				{
					for (int i = 0; i < list.Count && i < items.Count; i++)
					{
						if (items[i] is JObject item && list[i] != null)
						{
							LoadReferences(list[i], item);
						}
					}
				}
			}
		}

		/// <summary>
		/// A serialized value of the description: a child path (or else an asset path) for a
		/// reference field, an array of them for an array or list of references, else the value.
		/// </summary>
		static void SetField(GameObject go, string fieldName, JToken value)
		{
			foreach (Component component in go.m_Components)
			{
				var field = Cloning.SerializedFields(component.GetType()).FirstOrDefault(f => f.Name == fieldName);
				if (field != null)
				{
					Type type = field.FieldType;
					Type element = type.IsArray ? type.GetElementType() : type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) ? type.GetGenericArguments()[0] : null;
					if (element != null && typeof(Object).IsAssignableFrom(element) && value is JArray paths)
					{
						Array items = Array.CreateInstance(element, paths.Count);
						for (int i = 0; i < paths.Count; i++)
						{
							items.SetValue(Reference(go, (string)paths[i], element), i);
						}
						field.SetValue(component, type.IsArray ? items : Activator.CreateInstance(type, items));
						return;
					}
					field.SetValue(component, typeof(Object).IsAssignableFrom(type) ? Reference(go, (string)value, type) : value.ToObject(type, Newtonsoft.Json.JsonSerializer.Create(new Newtonsoft.Json.JsonSerializerSettings { Converters = { new ReferenceConverter(go) } })));
					return;
				}
			}
			throw new ArgumentException("No serialized field " + fieldName + " on " + go.name);
		}

		/// <summary>Reads the references inside a serialized value (an array of [Serializable] objects, say) as Reference does.</summary>
		sealed class ReferenceConverter : Newtonsoft.Json.JsonConverter
		{
			readonly GameObject m_Prefab;

			public ReferenceConverter(GameObject prefab) => m_Prefab = prefab;

			public override bool CanConvert(Type objectType) => typeof(Object).IsAssignableFrom(objectType);

			public override bool CanWrite => false;

			public override object ReadJson(Newtonsoft.Json.JsonReader reader, Type objectType, object existingValue, Newtonsoft.Json.JsonSerializer serializer)
			{
				return reader.Value is string path ? Reference(m_Prefab, path, objectType) : null;
			}

			public override void WriteJson(Newtonsoft.Json.JsonWriter writer, object value, Newtonsoft.Json.JsonSerializer serializer) => throw new NotSupportedException();
		}

		/// <summary>The object at a child path of the prefab ("." for itself), as a reference inside the prefab; else the asset at that path.</summary>
		static Object Reference(GameObject go, string path, Type type)
		{
			Transform child = path == "." ? go.transform : go.transform.Find(path);
			if (child == null)
			{
				return Load(path, type);
			}
			return type == typeof(GameObject) ? child.gameObject : (Object)child.GetComponent(type);
		}

		/// <summary>
		/// Gives each null reference field a placeholder child of the field's type. A placeholder of
		/// the game's own behaviours starts inactive, as hidden parts of a prefab do, until code
		/// shows it.
		/// </summary>
		static void FillReferences(Component component, List<Type> path, List<string> described = null)
		{
			foreach (var field in Cloning.SerializedFields(component.GetType()))
			{
				Type type = field.FieldType;
				if (!(type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type)) || type.ContainsGenericParameters || (field.GetValue(component) as Object) || described?.Contains(field.Name) == true)
				{
					continue;
				}
				Transform existing = component.transform.Find(field.Name);
				if (existing != null && (type == typeof(GameObject) || existing.GetComponent(type) != null))
				{
					field.SetValue(component, type == typeof(GameObject) ? existing.gameObject : (object)existing.GetComponent(type));
					continue;
				}
				if (type.IsAbstract && type.Assembly == typeof(Object).Assembly)
				{
					// An abstract engine type (TMP_Text, say) gets the first concrete type that derives from it.
					type = SafeTypes(type.Assembly).Where(t => !t.IsAbstract && field.FieldType.IsAssignableFrom(t)).OrderBy(t => t.FullName).FirstOrDefault() ?? type;
				}
				if (type.IsAbstract)
				{
					continue;
				}
				bool gameBehaviour = typeof(MonoBehaviour).IsAssignableFrom(type) && type.Assembly != typeof(Object).Assembly;
				var child = new GameObject(field.Name, !gameBehaviour, false);
				child.transform.SetParentRaw(component.transform);
				if (type == typeof(GameObject))
				{
					field.SetValue(component, child);
					continue;
				}
				Component placeholder = child.AddComponentSilently(type);
				field.SetValue(component, placeholder);
				FillDefaults(placeholder, 0);
				if (path.Count < 4 && !path.Contains(type))
				{
					path.Add(type);
					FillReferences(placeholder, path);
					path.RemoveAt(path.Count - 1);
				}
			}
		}

		/// <summary>As Unity's deserialization does: null serialized strings, arrays, lists and [Serializable] objects get empty values.</summary>
		static void FillDefaults(object target, int depth)
		{
			foreach (var field in Cloning.SerializedFields(target.GetType()))
			{
				Type type = field.FieldType;
				object value = field.GetValue(target);
				if (value != null || typeof(Object).IsAssignableFrom(type) || type.IsValueType)
				{
					if (value != null && !(value is Object) && !type.IsValueType && !(value is string) && !(value is System.Collections.IEnumerable) && depth < 7)
					{
						FillDefaults(value, depth + 1);
					}
					continue;
				}
				if (type == typeof(string))
				{
					field.SetValue(target, string.Empty);
				}
				else if (type.IsArray)
				{
					field.SetValue(target, Array.CreateInstance(type.GetElementType(), 0));
				}
				else if (depth < 7 && type.GetConstructor(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
				{
					object created = Activator.CreateInstance(type, true);
					field.SetValue(target, created);
					if (!(created is System.Collections.IEnumerable))
					{
						FillDefaults(created, depth + 1);
					}
				}
			}
		}

		static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();

		internal static Type FindType(string name)
		{
			if (!s_Types.TryGetValue(name, out Type type))
			{
				// The game's assemblies may not be loaded yet when the first scene is built.
				foreach (System.Reflection.Assembly loaded in AppDomain.CurrentDomain.GetAssemblies())
				{
					foreach (System.Reflection.AssemblyName reference in loaded.GetReferencedAssemblies())
					{
						try
						{
							System.Reflection.Assembly.Load(reference);
						}
						catch (System.IO.IOException)
						{
						}
					}
				}
				Type[] types = AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic).SelectMany(a => SafeTypes(a)).ToArray();
				type = types.FirstOrDefault(t => t.FullName == name) ?? types.FirstOrDefault(t => t.Name == name);
				s_Types[name] = type;
			}
			return type;
		}

		static IEnumerable<Type> SafeTypes(System.Reflection.Assembly assembly)
		{
			try
			{
				return assembly.GetTypes();
			}
			catch (System.Reflection.ReflectionTypeLoadException e)
			{
				return e.Types.Where(t => t != null);
			}
		}
	}
}
