/*
 * Deserializes JSON text into a graph of ScriptableObjects in two passes. ReadAsset creates each
 * instance from "$type" and hands it to ReadFields, which applies plain fields through JsonUtility
 * in one batch. Fields that can hold Unity objects go through ReadValue, which recurses into
 * nested assets, collections and serializable classes. A Context made per Read call collects "$id"
 * registrations and deferred "$ref" setters, and Read resolves them once the whole tree is built.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using SimpleJSON;
using UnityEngine;

namespace Assets.Scripts.Cutscene
{
    /// <summary>
    /// Builds a node asset and the assets it references from JSON text. Each asset is an object
    /// whose "$type" names its ScriptableObject class; fields holding assets, or lists and arrays of
    /// them, hold such objects, and the other fields are read by JsonUtility. An object with "$id"
    /// can be referenced elsewhere in the same text as {"$ref": id}, so two fields share one node.
    /// A field holding another object (a prefab, a component of one, a sprite) holds its Resources
    /// path.
    /// </summary>
    public static class NodeAssetReader
    {
        private const string TYPE_KEY = "$type";
        private const string ID_KEY = "$id";
        private const string REF_KEY = "$ref";

        /// <summary>
        /// Keyed by the name exactly as written in "$type"; shared by every Read and never cleared,
        /// and a name that matched no type is cached as null.
        /// </summary>
        private static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();

        private class Context
        {
            public readonly Dictionary<string, ScriptableObject> ids = new Dictionary<string, ScriptableObject>();
            public readonly List<KeyValuePair<string, Action<ScriptableObject>>> refs = new List<KeyValuePair<string, Action<ScriptableObject>>>();
        }

        public static ScriptableObject Read(TextAsset asset)
        {
            if (asset == null)
                return null;
            ScriptableObject result = Read(asset.text);
            if (result != null)
                result.name = asset.name;
            return result;
        }

        public static ScriptableObject Read(string json)
        {
            JSONNode root = JSON.Parse(json);
            if (root == null || root.AsObject == null)
                return null;

            var context = new Context();
            ScriptableObject result = ReadAsset(root.AsObject, typeof(ScriptableObject), context, null);
            // References resolve only after the full tree exists, so {"$ref": "a"} may come before
            // the object with "$id": "a". An id never defined throws FormatException; with a
            // duplicate id the one registered last wins.
            foreach (var pending in context.refs)
            {
                ScriptableObject target;
                if (!context.ids.TryGetValue(pending.Key, out target))
                    throw new FormatException("Unknown node reference " + pending.Key);
                pending.Value(target);
            }
            return result;
        }

        private static ScriptableObject ReadAsset(JSONClass json, Type fieldType, Context context, Action<ScriptableObject> assign)
        {
            // A reference object builds nothing and returns null; the caller stores that null now,
            // and the assign callback overwrites it with the target during Read.
            string reference = json[REF_KEY];
            if (reference != null)
            {
                context.refs.Add(new KeyValuePair<string, Action<ScriptableObject>>(reference, assign));
                return null;
            }

            string typeName = json[TYPE_KEY];
            // Without "$type" the declared field type is built. The type must be concrete, fit the
            // field and derive from ScriptableObject, otherwise FormatException; an unknown name
            // fails the same way.
            Type type = string.IsNullOrEmpty(typeName) ? fieldType : FindType(typeName);
            if (type == null || type.IsAbstract || !fieldType.IsAssignableFrom(type) || !typeof(ScriptableObject).IsAssignableFrom(type))
                throw new FormatException("No node type " + (typeName ?? fieldType.Name));

            ScriptableObject asset = ScriptableObject.CreateInstance(type);
            ReadFields(asset, json, context);

            string id = json[ID_KEY];
            if (id != null)
                context.ids[id] = asset;
            return asset;
        }

        private static void ReadFields(object target, JSONClass json, Context context)
        {
            // Fields are split in two: those that can hold Unity objects are read one by one
            // below, the rest go into a fresh JSON object applied by a single FromJsonOverwrite.
            var plain = new JSONClass();
            var assetFields = new List<KeyValuePair<FieldInfo, JSONNode>>();

            foreach (FieldInfo field in SerializedFields(target.GetType()))
            {
                JSONNode value = json[field.Name];
                if (value == null)
                    continue;

                if (HoldsAssets(field.FieldType, 0))
                    assetFields.Add(new KeyValuePair<FieldInfo, JSONNode>(field, value));
                else
                    plain.Add(field.Name, value);
            }

            if (plain.Count > 0)
                JsonUtility.FromJsonOverwrite(plain.ToString(), target);

            foreach (var pair in assetFields)
            {
                FieldInfo field = pair.Key;
                object fieldTarget = target;
                // The field is set at once with ReadValue's result, which is null for a "$ref";
                // the lambda sets it again when the reference resolves.
                field.SetValue(target, ReadValue(pair.Value, field.FieldType, context, x => field.SetValue(fieldTarget, x)));
            }
        }

        private static object ReadValue(JSONNode value, Type type, Context context, Action<ScriptableObject> assign)
        {
            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                return value.AsObject == null ? null : ReadAsset(value.AsObject, type, context, assign);
            }
            if (typeof(UnityEngine.Object).IsAssignableFrom(type))
            {
                // Other Unity objects come from a Resources path given as a string; an object, an
                // array or an empty string gives null, as does a path that loads nothing.
                string path = value.AsObject == null && value.AsArray == null ? value.Value : null;
                return string.IsNullOrEmpty(path) ? null : Resources.Load(path, type);
            }

            Type elementType = ElementType(type);
            if (elementType != null)
            {
                JSONArray array = value.AsArray;
                int count = array == null ? 0 : array.Count;
                // Arrays are sized first and filled by index, lists grow by Add, so item i lands
                // at index i either way and the deferred setter can write owner[i]; e.g. [{...},
                // {"$ref": "a"}] leaves slot 1 null until "a" resolves.
                IList list = type.IsArray ? (IList)Array.CreateInstance(elementType, count) : (IList)Activator.CreateInstance(type);
                for (int i = 0; i < count; i++)
                {
                    int index = i;
                    IList owner = list;
                    object item = ReadValue(array[i], elementType, context, x => owner[index] = x);
                    if (type.IsArray)
                        list[i] = item;
                    else
                        list.Add(item);
                }
                return list;
            }

            if (value.AsObject == null)
                return null;
            // Any other class is created, through a non-public constructor if needed, and filled
            // recursively, because HoldsAssets found a Unity object somewhere inside it.
            object instance = Activator.CreateInstance(type, true);
            ReadFields(instance, value.AsObject, context);
            return instance;
        }

        private static bool HoldsAssets(Type type, int depth)
        {
            // Types are checked at most five levels deep, depth 0 to 4; anything deeper counts as
            // plain data, which also ends the walk for types that contain themselves.
            if (depth > 4 || type.IsPrimitive || type.IsEnum || type == typeof(string))
                return false;
            if (typeof(UnityEngine.Object).IsAssignableFrom(type))
                return true;
            Type elementType = ElementType(type);
            if (elementType != null)
                return HoldsAssets(elementType, depth + 1);
            // Structs, abstract types and classes without [Serializable] never count, so
            // JsonUtility reads them whole.
            if (type.IsValueType || type.IsAbstract || !type.IsSerializable)
                return false;
            foreach (FieldInfo field in SerializedFields(type))
            {
                if (HoldsAssets(field.FieldType, depth + 1))
                    return true;
            }
            return false;
        }

        private static Type ElementType(Type type)
        {
            if (type.IsArray)
                return type.GetElementType();
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
                return type.GetGenericArguments()[0];
            return null;
        }

        private static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            // Base classes are put first, so fields come from the top of the hierarchy down; the
            // walk stops before object and UnityEngine.Object.
            var chain = new List<Type>();
            for (Type t = type; t != null && t != typeof(object) && t != typeof(UnityEngine.Object); t = t.BaseType)
                chain.Insert(0, t);

            foreach (Type t in chain)
            {
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.IsInitOnly || field.IsNotSerialized)
                        continue;
                    if (field.IsPublic || field.IsDefined(typeof(SerializeField), true))
                        yield return field;
                }
            }
        }

        /// <summary>
        /// A full name wins over a short name, so "Business.X" and "X" can both be told apart.
        /// </summary>
        private static Type FindType(string name)
        {
            Type type;
            if (!s_Types.TryGetValue(name, out type))
            {
                // Only this class's assembly is searched. The short-name fallback also requires a
                // ScriptableObject type, and when several match, the first in GetTypes order is
                // taken.
                Type[] types = typeof(NodeAssetReader).Assembly.GetTypes();
                type = Array.Find(types, x => x.FullName == name) ?? Array.Find(types, x => x.Name == name && typeof(ScriptableObject).IsAssignableFrom(x));
                s_Types[name] = type;
            }
            return type;
        }
    }
}
