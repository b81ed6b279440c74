// Engine stand-in: Object.Instantiate, a deep clone of an object tree whose references inside the tree point at the clones.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Cloner
	{
		internal static object Create(Type type)
		{
			try
			{
				return Activator.CreateInstance(type, true);
			}
			catch (MissingMethodException)
			{
				return RuntimeHelpers.GetUninitializedObject(type);
			}
		}

		internal static Object Clone(Object original, Transform parent, bool worldPositionStays, Vector3? position = null, Quaternion? rotation = null)
		{
			if (original is Component comp)
			{
				GameObject copy = (GameObject)Clone(comp.gameObject, parent, worldPositionStays, position, rotation);
				return copy.m_components[comp.gameObject.m_components.IndexOf(comp)];
			}
			if (!(original is GameObject source))
				return original.ShallowCopy();
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject root;
			Engine.s_suspended++;
			try
			{
				root = Build(source, map);
				root.name = source.name + "(Clone)";
				foreach (KeyValuePair<object, object> pair in map)
					if (pair.Key is Component)
						CopyFields(pair.Key, pair.Value, map, 0);
				if (parent != null)
					root.transform.SetParent(parent, worldPositionStays);
				if (position.HasValue)
				{
					root.transform.position = position.Value;
					root.transform.rotation = rotation.Value;
				}
			}
			finally
			{
				Engine.s_suspended--;
			}
			Engine.Refresh(root, true);
			return root;
		}

		static GameObject Build(GameObject source, Dictionary<object, object> map)
		{
			GameObject go = new GameObject(source.name);
			go.m_activeSelf = source.m_activeSelf;
			go.tag = source.tag;
			go.layer = source.layer;
			map[source] = go;
			map[source.transform] = go.transform;
			foreach (Component c in source.m_components)
			{
				if (c is Transform || c.m_destroyed)
					continue;
				Component k = (Component)Create(c.GetType());
				go.Attach(k);
				map[c] = k;
			}
			foreach (Transform child in source.transform.m_children)
				Build(child.gameObject, map).transform.SetParentQuietly(go.transform);
			return go;
		}

		// Copies what Unity serializes: public and [SerializeField] fields (all of the engine's own), of serializable types.
		static void CopyFields(object from, object to, Dictionary<object, object> map, int depth)
		{
			for (Type t = from.GetType(); t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsNotSerialized || !Serializable(f.FieldType))
						continue;
					if (f.IsPublic || f.IsDefined(typeof(SerializeField), false) || t.Namespace == "UnityEngine")
						f.SetValue(to, Value(f.GetValue(from), map, depth));
				}
			}
		}

		static bool Serializable(Type t)
		{
			if (t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || typeof(Delegate).IsAssignableFrom(t))
				return true;
			if (t.IsArray)
				return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
				return Serializable(t.GetGenericArguments()[0]);
			return t.IsClass && !t.IsAbstract && (t.Attributes & TypeAttributes.Serializable) != 0 && !(t.Namespace ?? "").StartsWith("System");
		}

		static object Value(object v, Dictionary<object, object> map, int depth)
		{
			if (v == null || v is string || v.GetType().IsValueType)
				return v;
			if (v is Object o)
				return map.TryGetValue(o, out object clone) ? clone : o;
			if (v is Delegate d)
				return Remap(d, map);
			if (v is Array a)
			{
				Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++)
					copy.SetValue(Value(a.GetValue(i), map, depth), i);
				return copy;
			}
			if (v is IList list)
			{
				IList copy = (IList)Create(v.GetType());
				foreach (object e in list)
					copy.Add(Value(e, map, depth));
				return copy;
			}
			if (depth >= 10)
				return null;
			object instance = Create(v.GetType());
			CopyFields(v, instance, map, depth + 1);
			return instance;
		}

		// A delegate bound to a component inside the tree is bound to its clone.
		static Delegate Remap(Delegate d, Dictionary<object, object> map)
		{
			Delegate result = null;
			foreach (Delegate part in d.GetInvocationList())
			{
				Delegate p = part;
				if (part.Target is Object && map.TryGetValue(part.Target, out object target))
					p = Delegate.CreateDelegate(part.GetType(), target, part.Method);
				result = Delegate.Combine(result, p);
			}
			return result;
		}
	}
}
