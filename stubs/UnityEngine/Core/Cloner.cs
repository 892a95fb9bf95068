// The stand-in's copy of a tree for Object.Instantiate: every object and component is copied, and a
// field that points inside the copied tree points to the copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Instantiate's copy is made here by reflection over the fields that Serialized accepts; a
	/// value nested deeper than seven levels, a delegate, or a class that is neither an array, a
	/// List nor a [Serializable] class with a parameterless constructor keeps whatever the new
	/// component already held.
	/// </summary>
	static class Cloner
	{
		static readonly Assembly engineAssembly = typeof(Object).Assembly;

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (original == null)
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject go = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
			if (go == null)
			{
				Object copy = original.ShallowCopy();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			bool wasBuilding = Engine.BuildingTemplate;
			Engine.BuildingTemplate = false;
			GameObject result = CopyTree(go, map);
			Engine.BuildingTemplate = wasBuilding;
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component && !(pair.Key is Transform))
					CopyFields(pair.Key, pair.Value, map, pair.Key.GetType(), 0);
			result.name = go.name + "(Clone)";
			if (position.HasValue)
			{
				result.transform.position = position.Value;
				result.transform.rotation = rotation.Value;
			}
			if (result.activeSelf)
				Engine.Activate(result);
			return map[original];
		}

		static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name, true);
			copy.layer = source.layer;
			copy.tag = source.tag;
			copy.SetActiveRaw(source.activeSelf);
			Transform st = source.transform, ct = copy.transform;
			ct.localPosition = st.localPosition;
			ct.localRotation = st.localRotation;
			ct.localScale = st.localScale;
			map[source] = copy;
			map[st] = ct;
			foreach (Component c in source.components)
				if (!(c is Transform) && !c.destroyed)
				{
					Component cc = copy.AddComponentRaw(c.GetType());
					if (c is Behaviour)
						((Behaviour)cc).enabledRaw = ((Behaviour)c).enabledRaw;
					map[c] = cc;
				}
			foreach (Transform child in st.children)
			{
				GameObject cchild = CopyTree(child.gameObject, map);
				cchild.transform.SetParent(ct, false);
			}
			return copy;
		}

		internal static bool Serialized(FieldInfo f)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsNotSerialized || f.IsLiteral)
				return false;
			// Any field declared in the assembly that holds Object counts, even a private one
			// without SerializeField; in other assemblies only public or SerializeField fields do,
			// as in Unity.
			if (f.DeclaringType.Assembly == engineAssembly)
				return true;
			return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
		}

		static void CopyFields(object source, object target, Dictionary<Object, Object> map, Type type, int depth)
		{
			for (Type t = type; t != null && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!Serialized(f))
						continue;
					object value;
					if (CopyValue(f.GetValue(source), f.FieldType, map, depth, out value))
						f.SetValue(target, value);
				}
		}

		static bool CopyValue(object value, Type type, Dictionary<Object, Object> map, int depth, out object copy)
		{
			copy = value;
			if (value == null || type.IsValueType || type == typeof(string))
				return true;
			if (typeof(Object).IsAssignableFrom(type))
			{
				Object mapped;
				if (map.TryGetValue((Object)value, out mapped))
					copy = mapped;
				return true;
			}
			if (depth > 7 || typeof(Delegate).IsAssignableFrom(type))
				return false;
			if (type.IsArray)
			{
				Array source = (Array)value;
				Array target = Array.CreateInstance(type.GetElementType(), source.Length);
				for (int i = 0; i < source.Length; i++)
				{
					object item;
					if (CopyValue(source.GetValue(i), type.GetElementType(), map, depth + 1, out item))
						target.SetValue(item, i);
				}
				copy = target;
				return true;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				Type element = type.GetGenericArguments()[0];
				IList target = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)value)
				{
					object itemCopy;
					target.Add(CopyValue(item, element, map, depth + 1, out itemCopy) ? itemCopy : null);
				}
				copy = target;
				return true;
			}
			if (type.IsClass && type.IsDefined(typeof(SerializableAttribute), false) && value.GetType().GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
			{
				copy = Activator.CreateInstance(value.GetType(), true);
				CopyFields(value, copy, map, value.GetType(), depth + 1);
				return true;
			}
			return false;
		}
	}
}
