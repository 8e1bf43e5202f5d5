// Stand-in for the Unity engine's GameObject: name, tag, active state (set on the main thread only, as in Unity),
// components (the first is its Transform), and the scene-wide Find/FindWithTag/FindGameObjectWithTag over active objects.
using System;
using System.Collections.Generic;
using System.Threading;

namespace UnityEngine {
	public sealed class GameObject : Object {
		[NonSerialized] internal readonly List<Component> components = new List<Component>();
		[NonSerialized] internal bool isAsset;
		[NonSerialized] internal int creationIndex;
		[NonSerialized] private Transform ownTransform;
		[NonSerialized] private bool active = true;
		[NonSerialized] private string objectTag = "Untagged";

		public GameObject(string name) {
			this.name = name;
			Engine.ObjectCreated(this);
			// Unlike Unity, where only UI objects carry a RectTransform, every object here gets
			// one as its Transform; it is attached before any other component, so it is always
			// first in components.
			ownTransform = new RectTransform();
			Attach(ownTransform);
		}

		public Transform transform { get { return ownTransform; } }
		public GameObject gameObject { get { return this; } }

		public string tag {
			get { return objectTag; }
			set { objectTag = value ?? "Untagged"; }
		}

		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy {
			get {
				if (!active)
					return false;
				Transform parent = ownTransform.parent;
				return ReferenceEquals(parent, null) || parent.gameObject.activeInHierarchy;
			}
		}

		public void SetActive(bool value) {
			if (Engine.mainThread != null && Thread.CurrentThread != Engine.mainThread)
				throw new UnityException("SetActive can only be called from the main thread.");
			if (active == value)
				return;
			bool was = activeInHierarchy;
			active = value;
			Engine.ActiveChanged(this, was);
		}

		internal void SetActiveSilently(bool value) { active = value; }

		public T GetComponent<T>() {
			foreach (Component c in components)
				if (c is T && !c.destroyed)
					return (T)(object)c;
			return default(T);
		}

		public Component GetComponent(Type type) {
			foreach (Component c in components)
				if (type.IsInstanceOfType(c) && !c.destroyed)
					return c;
			return null;
		}

		public T[] GetComponents<T>() {
			List<T> found = new List<T>();
			foreach (Component c in components)
				if (c is T && !c.destroyed)
					found.Add((T)(object)c);
			return found.ToArray();
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type) {
			if (typeof(Transform).IsAssignableFrom(type))
				return ownTransform;
			foreach (object a in type.GetCustomAttributes(typeof(RequireComponent), true)) {
				Type required = ((RequireComponent)a).type;
				if (GetComponent(required) == null)
					AddComponent(required);
			}
			Component c = New(type);
			Attach(c);
			Engine.ComponentAdded(c);
			return c;
		}

		/// <summary>A new component by its parameterless constructor (field initialisers run); a script that declares
		/// only constructors with parameters (PlayerController) is made without one, as Unity's serializer can.</summary>
		internal static Component New(Type type) {
			const System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic;
			if (type.GetConstructor(flags, null, Type.EmptyTypes, null) != null)
				return (Component)Activator.CreateInstance(type, true);
			object c = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
			for (Type t = type.BaseType; t != null; t = t.BaseType) {
				System.Reflection.ConstructorInfo ctor = t.GetConstructor(flags, null, Type.EmptyTypes, null);
				if (ctor != null) {
					ctor.Invoke(c, null);
					break;
				}
			}
			return (Component)c;
		}

		internal void Attach(Component c) {
			c.owner = this;
			c.creationIndex = Engine.NextIndex();
			components.Add(c);
		}

		public static GameObject Find(string name) {
			if (name == null)
				return null;
			if (name.Contains("/")) {
				string[] parts = name.Trim('/').Split('/', 2);
				foreach (GameObject go in Engine.SceneObjectsSnapshot()) {
					if (go.name == parts[0] && ReferenceEquals(go.transform.parent, null) && go.activeInHierarchy) {
						Transform t = go.transform.Find(parts[1]);
						if (t != null && t.gameObject.activeInHierarchy)
							return t.gameObject;
					}
				}
				return null;
			}
			foreach (GameObject go in Engine.SceneObjectsSnapshot())
				if (go.name == name && go.activeInHierarchy)
					return go;
			return null;
		}

		/// <summary>
		/// Unity throws a UnityException when the tag is not defined in the project; here any
		/// string is accepted, and a tag that no active object has just gives null.
		/// </summary>
		public static GameObject FindWithTag(string tag) {
			foreach (GameObject go in Engine.SceneObjectsSnapshot())
				if (go.objectTag == tag && go.activeInHierarchy)
					return go;
			return null;
		}

		public static GameObject FindGameObjectWithTag(string tag) { return FindWithTag(tag); }
	}
}
