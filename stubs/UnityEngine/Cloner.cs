// Part of the Unity engine stand-in: Object.Instantiate. A deep copy of the object tree; each component is made
// with its constructor (field initialisers run) and then gets the original's serialized fields (public and
// [SerializeField] ones of serializable types), with references into the copied tree pointing at the copies.
#pragma warning disable SYSLIB0050
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine {
	internal static class Cloner {
		private const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		private static readonly object Skip = new object();

		public static Object Instantiate(Object original, Transform parent) {
			if (Object.IsNull(original))
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			if (source == null) {
				Object plain = (Object)Activator.CreateInstance(original.GetType(), true);
				CopyFields(original, plain, map, 0);
				plain.name = original.name + "(Clone)";
				return plain;
			}
			GameObject copy;
			Engine.quiet++;
			try {
				List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
				copy = CopyTree(source, map, pairs);
				copy.name = source.name + "(Clone)";
				foreach (var pair in pairs)
					CopyFields(pair.Key, pair.Value, map, 0);
				Transform t = copy.transform;
				if (!ReferenceEquals(parent, null)) {
					t.parentTransform = parent;
					parent.children.Add(t);
				} else
					t.localPos = source.transform.position;
			} finally {
				Engine.quiet--;
			}
			if (!Engine.Quiet && !copy.isAsset && copy.activeInHierarchy)
				Engine.ActiveChanged(copy, false);
			return original is GameObject ? copy : (Object)map[original];
		}

		private static GameObject CopyTree(GameObject src, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs) {
			GameObject go = new GameObject(src.name);
			go.tag = src.tag;
			go.SetActiveSilently(src.activeSelf);
			map[src] = go;
			map[src.transform] = go.transform;
			pairs.Add(new KeyValuePair<Component, Component>(src.transform, go.transform));
			foreach (Component c in src.components) {
				if (c is Transform || c.destroyed)
					continue;
				Component nc = GameObject.New(c.GetType());
				go.Attach(nc);
				if (c is Behaviour)
					((Behaviour)nc).SetEnabledSilently(((Behaviour)c).enabled);
				Engine.ComponentAdded(nc);
				map[c] = nc;
				pairs.Add(new KeyValuePair<Component, Component>(c, nc));
			}
			foreach (Transform child in src.transform.children) {
				GameObject childCopy = CopyTree(child.gameObject, map, pairs);
				childCopy.transform.parentTransform = go.transform;
				go.transform.children.Add(childCopy.transform);
			}
			return go;
		}

		private static bool IsEngineType(Type t) { return t.Namespace != null && t.Namespace.StartsWith("UnityEngine"); }

		internal static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth) {
			for (Type t = src.GetType(); t != null && t != typeof(object) && t != typeof(Object); t = t.BaseType) {
				bool engine = IsEngineType(t);
				foreach (FieldInfo f in t.GetFields(Fields)) {
					if (f.IsNotSerialized || f.IsInitOnly || f.IsLiteral)
						continue;
					if (!engine && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null)
						continue;
					if (!engine && !IsSerializable(f.FieldType, 0))
						continue;
					object value = CopyValue(f.GetValue(src), map, depth);
					if (!ReferenceEquals(value, Skip))
						f.SetValue(dst, value);
				}
			}
		}

		private static bool IsSerializable(Type t, int depth) {
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || typeof(UnityEventBase).IsAssignableFrom(t))
				return true;
			if (t.IsArray)
				return t.GetArrayRank() == 1 && depth == 0 && IsSerializable(t.GetElementType(), 1);
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
				return depth == 0 && IsSerializable(t.GetGenericArguments()[0], 1);
			if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract || t.IsGenericType)
				return false;
			if (t.IsValueType && IsEngineType(t))
				return true;
			return ((t.Attributes & TypeAttributes.Serializable) != 0);
		}

		private static object CopyValue(object v, Dictionary<object, object> map, int depth) {
			// A null field of a custom [Serializable] class stays null in the copy, whereas
			// Unity's serializer does not keep null for such classes and gives the clone a new
			// default instance.
			if (v == null)
				return null;
			Type t = v.GetType();
			if (v is Object) {
				object mapped;
				return map.TryGetValue(v, out mapped) ? mapped : v;
			}
			if (t.IsPrimitive || t.IsEnum || v is string)
				return v;
			if (v is Delegate)
				return Skip;
			if (v is UnityEventBase)
				return ((UnityEventBase)v).CopyWith(map);
			if (depth > 8)
				return Skip;
			if (v is Array) {
				Array a = (Array)v;
				if (a.Rank != 1)
					return Skip;
				Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) {
					object e = CopyValue(a.GetValue(i), map, depth + 1);
					if (!ReferenceEquals(e, Skip))
						copy.SetValue(e, i);
				}
				return copy;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) {
				IList copy = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v) {
					object c = CopyValue(e, map, depth + 1);
					copy.Add(ReferenceEquals(c, Skip) ? null : c);
				}
				return copy;
			}
			if (t.IsValueType)
				return v;
			if (((t.Attributes & TypeAttributes.Serializable) != 0) && !t.IsAbstract && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null) {
				object copy = Activator.CreateInstance(t, true);
				CopyFields(v, copy, map, depth + 1);
				return copy;
			}
			return Skip;
		}
	}
}
