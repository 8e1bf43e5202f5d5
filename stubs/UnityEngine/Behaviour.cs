// Stand-in for the Unity engine's Behaviour: a component that can be enabled; enabling a script on an active
// object calls its OnEnable (and Awake first if it had none), disabling calls OnDisable.
using System;

namespace UnityEngine {
	public class Behaviour : Component {
		[NonSerialized] private bool isEnabled = true;

		public bool enabled {
			get { return isEnabled; }
			set {
				if (isEnabled == value)
					return;
				isEnabled = value;
				Engine.EnabledChanged(this);
			}
		}

		internal void SetEnabledSilently(bool value) { isEnabled = value; }

		public bool isActiveAndEnabled { get { return isEnabled && owner != null && owner.activeInHierarchy; } }
	}
}
