// Stand-in for Unity's Instantiate: copies a hierarchy's serialized fields, remapping references inside it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Cloning
	{
		const BindingFlags InstanceFields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		public static GameObject CloneHierarchy(GameObject original, Transform parent, bool worldPositionStays)
		{
			var map = new Dictionary<Object, Object>();
			var pairs = new List<KeyValuePair<Component, Component>>();
			// Names are copied unchanged, so the returned root keeps the original's name; Unity's
			// Instantiate appends "(Clone)" to it.
			GameObject clone = CloneObjects(original, map, pairs);
			foreach (var pair in pairs)
			{
				CopyFields(pair.Key, pair.Value, map, 0);
			}
			if (worldPositionStays)
			{
				clone.transform.SetParent(parent, false);
				clone.transform.position = original.transform.position;
				clone.transform.rotation = original.transform.rotation;
			}
			else
			{
				clone.transform.SetParent(parent, false);
			}
			clone.RunActivation();
			return clone;
		}

		static GameObject CloneObjects(GameObject original, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			GameObject clone = new GameObject(original.name, original.activeSelf, false);
			clone.layer = original.layer;
			clone.tag = original.tag;
			map[original] = clone;
			clone.transform.localPosition = original.transform.localPosition;
			clone.transform.localRotation = original.transform.localRotation;
			clone.transform.localScale = original.transform.localScale;
			foreach (Component component in original.m_Components)
			{
				Component copy = component is Transform ? clone.transform : clone.AddComponentSilently(component.GetType());
				map[component] = copy;
				pairs.Add(new KeyValuePair<Component, Component>(component, copy));
			}
			foreach (Transform child in original.transform.m_Children)
			{
				GameObject childClone = CloneObjects(child.gameObject, map, pairs);
				childClone.transform.SetParentRaw(clone.transform);
			}
			return clone;
		}

		/// <summary>Unity's serialization rules: public or [SerializeField] instance fields, not [NonSerialized].</summary>
		public static IEnumerable<FieldInfo> SerializedFields(Type type)
		{
			var chain = new List<Type>();
			for (Type t = type; t != null && t != typeof(object) && t != typeof(Object); t = t.BaseType)
			{
				chain.Insert(0, t);
			}
			foreach (Type t in chain)
			{
				foreach (FieldInfo field in t.GetFields(InstanceFields))
				{
					if (field.IsInitOnly || field.IsNotSerialized || field.IsDefined(typeof(System.Runtime.CompilerServices.CompilerGeneratedAttribute), false))
					{
						continue;
					}
					if ((field.IsPublic || field.IsDefined(typeof(SerializeField), true)) && IsSerializableType(field.FieldType))
					{
						yield return field;
					}
				}
			}
		}

		public static bool IsSerializableType(Type type)
		{
			if (type.IsArray)
			{
				return type.GetArrayRank() == 1 && IsSerializableType(type.GetElementType());
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				return IsSerializableType(type.GetGenericArguments()[0]);
			}
			if (type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type))
			{
				return true;
			}
			if (typeof(Delegate).IsAssignableFrom(type) || type.IsAbstract || type.IsInterface || type.IsGenericTypeDefinition)
			{
				return false;
			}
			return type.IsSerializable || type.Namespace == "UnityEngine";
		}

		static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth)
		{
			foreach (FieldInfo field in SerializedFields(from.GetType()))
			{
				field.SetValue(to, CopyValue(field.GetValue(from), field.FieldType, map, depth));
			}
		}

		static object CopyValue(object value, Type type, Dictionary<Object, Object> map, int depth)
		{
			// A null field stays null in the copy, while Unity's serializer fills a null array,
			// list or plain serializable class field with an empty or newly built one.
			if (value == null || type.IsPrimitive || type.IsEnum || value is string)
			{
				return value;
			}
			if (value is Object unityObject)
			{
				return map.TryGetValue(unityObject, out Object mapped) ? mapped : value;
			}
			if (depth > 10)
			{
				return null;
			}
			if (value is Array array)
			{
				Type element = type.GetElementType();
				Array copy = Array.CreateInstance(element, array.Length);
				for (int i = 0; i < array.Length; i++)
				{
					copy.SetValue(CopyValue(array.GetValue(i), element, map, depth + 1), i);
				}
				return copy;
			}
			if (value is IList list && type.IsGenericType)
			{
				Type element = type.GetGenericArguments()[0];
				IList copy = (IList)Activator.CreateInstance(type);
				foreach (object item in list)
				{
					copy.Add(CopyValue(item, element, map, depth + 1));
				}
				return copy;
			}
			// The copy is built from the value's runtime type and its fields, so a subclass
			// survives; Unity stores such a field by its declared type and loses the subclass.
			object clone = type.IsValueType ? value : Activator.CreateInstance(value.GetType(), true);
			CopyFields(value, clone, map, depth + 1);
			return clone;
		}
	}
}
