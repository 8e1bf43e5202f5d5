// Stand-in for the Unity engine's Component: belongs to one GameObject and reaches its siblings with GetComponent.
using System;

namespace UnityEngine {
	public class Component : Object {
		[NonSerialized] internal GameObject owner;
		[NonSerialized] internal int creationIndex;

		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner == null ? null : owner.transform; } }

		public override string name {
			get { return owner == null ? base.name : owner.name; }
			set { if (owner != null) owner.name = value; else base.name = value; }
		}

		public string tag {
			get { return owner.tag; }
		}

		public T GetComponent<T>() { return owner.GetComponent<T>(); }
	}
}
