// Stand-in for the Unity engine's Transform: parent, ordered children, Find, and positions and scale as plain
// vector math (a child's world position is its parent's position plus the local position scaled by the parent's
// world scale; rotation is stored but does not move children).
using System;
using System.Collections.Generic;

namespace UnityEngine {
	/// <summary>
	/// Unlike Unity, rotation never enters position, TransformPoint or InverseTransformPoint: only
	/// the parent's position and scale do.
	/// </summary>
	public class Transform : Component {
		[NonSerialized] internal Transform parentTransform;
		[NonSerialized] internal readonly List<Transform> children = new List<Transform>();
		internal Vector3 localPos;
		internal Vector3 localScl = Vector3.one;
		internal Vector3 localEuler;

		public bool hasChanged { get; set; } = true;

		public Transform parent {
			get { return parentTransform; }
			set { SetParent(value); }
		}

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index) {
			if (index < 0 || index >= children.Count)
				throw new UnityException("Transform child out of bounds");
			return children[index];
		}

		public Vector3 localPosition {
			get { return localPos; }
			set { localPos = value; hasChanged = true; }
		}

		public Vector3 localScale {
			get { return localScl; }
			set { localScl = value; hasChanged = true; }
		}

		public Vector3 lossyScale {
			get { return ReferenceEquals(parentTransform, null) ? localScl : Vector3.Scale(parentTransform.lossyScale, localScl); }
		}

		public Vector3 position {
			get { return ReferenceEquals(parentTransform, null) ? localPos : parentTransform.TransformPoint(localPos); }
			set { localPosition = ReferenceEquals(parentTransform, null) ? value : parentTransform.InverseTransformPoint(value); }
		}

		public Vector3 localEulerAngles {
			get { return localEuler; }
			set { localEuler = value; hasChanged = true; }
		}

		public Vector3 TransformPoint(Vector3 p) { return position + Vector3.Scale(lossyScale, p); }

		public Vector3 InverseTransformPoint(Vector3 p) { return Divide(p - position, lossyScale); }

		private static Vector3 Divide(Vector3 a, Vector3 b) {
			return new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
		}

		public void SetParent(Transform newParent) { SetParent(newParent, true); }

		public void SetParent(Transform newParent, bool worldPositionStays) {
			if (ReferenceEquals(newParent, parentTransform))
				return;
			bool was = gameObject.activeInHierarchy;
			Vector3 worldPos = position;
			Vector3 worldScale = lossyScale;
			if (!ReferenceEquals(parentTransform, null))
				parentTransform.children.Remove(this);
			parentTransform = newParent;
			if (!ReferenceEquals(newParent, null))
				newParent.children.Add(this);
			if (worldPositionStays) {
				position = worldPos;
				localScl = ReferenceEquals(newParent, null) ? worldScale : Divide(worldScale, newParent.lossyScale);
			}
			hasChanged = true;
			Engine.ActiveChanged(gameObject, was);
		}

		public void SetAsFirstSibling() { SetSiblingIndex(0); }

		public void SetSiblingIndex(int index) {
			// Without a parent nothing moves here, whereas Unity would reorder the scene's root
			// objects.
			if (ReferenceEquals(parentTransform, null))
				return;
			List<Transform> list = parentTransform.children;
			list.Remove(this);
			list.Insert(Math.Max(0, Math.Min(index, list.Count)), this);
		}

		/// <summary>A direct child by name, or a path of names separated by '/'.</summary>
		public Transform Find(string name) {
			string[] parts = name.Split('/');
			Transform current = this;
			foreach (string part in parts) {
				Transform next = null;
				foreach (Transform child in current.children)
					if (child.gameObject.name == part) { next = child; break; }
				if (next == null)
					return null;
				current = next;
			}
			return current;
		}

		public Transform FindChild(string name) { return Find(name); }

		/// <summary>
		/// relativeTo is ignored, so Space.Self moves along world axes, unlike Unity.
		/// </summary>
		public void Translate(Vector3 translation, Space relativeTo) { position = position + translation; }

		/// <summary>
		/// Adds axis times angle to the Euler angles, where Unity rotates about the axis by a
		/// quaternion.
		/// </summary>
		public void Rotate(Vector3 axis, float angle) { localEulerAngles = localEuler + axis * angle; }

		public void Rotate(float x, float y, float z) { localEulerAngles = localEuler + new Vector3(x, y, z); }
	}
}
