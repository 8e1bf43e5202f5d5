// Helpers for the scene and prefab setup (what Unity's scene and prefab files would create), used by all scene files.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Build {

	public static GameObject Obj(string name, Transform parent = null, bool active = true) {
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.SetParent(parent, false);
		go.SetActive(active);
		return go;
	}

	public static T Add<T>(GameObject go) where T : Component {
		return go.AddComponent<T>();
	}

	/// <summary>Sets a field (or property) by name, public or private, declared on the type or a base class,
	/// as the inspector would. Throws if there is no such member, so a typo shows at once.</summary>
	public static void Set(object target, string field, object value) {
		const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		for (Type t = target.GetType(); t != null; t = t.BaseType) {
			FieldInfo f = t.GetField(field, flags);
			PropertyInfo p = f == null ? t.GetProperty(field, flags) : null;
			if (f == null && (p == null || !p.CanWrite))
				continue;
			try {
				if (f != null)
					f.SetValue(target, value);
				else
					p.SetValue(target, value);
			} catch (ArgumentException e) {
				throw new ArgumentException(target.GetType().Name + "." + field + ": " + e.Message, e);
			}
			return;
		}
		throw new MissingFieldException(target.GetType().Name, field);
	}

	public static Text Text(string name, Transform parent, string text = "") {
		Text t = Add<Text>(Obj(name, parent));
		t.text = text;
		return t;
	}

	public static Image Image(string name, Transform parent) {
		return Add<Image>(Obj(name, parent));
	}

	/// <summary>A GameObject with Image and Button, onClick wired to target.method(args), and a child Text showing name.</summary>
	public static Button Button(string name, Transform parent, UnityEngine.Object target, string method, params object[] args) {
		GameObject go = Obj(name, parent);
		Add<Image>(go);
		Button b = Add<Button>(go);
		if (target != null && method != null)
			b.onClick.AddCall(target, method, args);
		Text(name + "Label", go.transform, name);
		return b;
	}
}
