// Stand-in for the Unity engine's Object: a name, Unity's null rules (a destroyed object == null and is false),
// Instantiate (a deep copy, see Cloner) and Destroy (at the end of the frame).
using System;

namespace UnityEngine {
	/// <summary>
	/// Gives engine objects a name and Unity's null rules, where the destroyed flag makes an object
	/// compare equal to null; Instantiate hands on to Cloner and Destroy to Engine.
	/// </summary>
	public class Object {
		[NonSerialized] internal bool destroyed;
		[NonSerialized] private string objectName = "";

		public virtual string name {
			get { return objectName; }
			set { objectName = value; }
		}

		internal static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

		public static bool operator ==(Object a, Object b) {
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn)
				return an && bn;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static implicit operator bool(Object o) { return !IsNull(o); }

		public override bool Equals(object other) {
			if (other == null)
				return IsNull(this);
			return ReferenceEquals(this, other);
		}

		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }

		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static Object Instantiate(Object original) { return Cloner.Instantiate(original, null); }

		public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Instantiate(original, null); }

		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Cloner.Instantiate(original, parent); }

		public static void Destroy(Object obj) { Engine.ScheduleDestroy(obj, 0f); }

		public static void Destroy(Object obj, float delay) { Engine.ScheduleDestroy(obj, delay); }

		public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }
	}
}
