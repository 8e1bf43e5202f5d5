// Stand-in for the Unity engine's Animator: stores its parameters. The animation events and state behaviours that
// the game's clips would call are registered by the scene/prefab setup on the parameter that starts the clip
// (AddEvent, AddStateBehaviour) and are raised when that parameter is set while the animator's object is active.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public class Animator : Behaviour {
		[Serializable]
		internal class AnimationEvent {
			public string parameter;
			public float delay;
			public Object target;
			public string method;
			public object[] args;
		}

		[Serializable]
		internal class StateBinding {
			public string parameter;
			public StateMachineBehaviour behaviour;
		}

		[NonSerialized] private Dictionary<string, bool> bools = new Dictionary<string, bool>();
		[NonSerialized] private Dictionary<string, int> ints = new Dictionary<string, int>();
		[NonSerialized] private HashSet<string> triggers = new HashSet<string>();
		internal List<AnimationEvent> events = new List<AnimationEvent>();
		internal List<StateBinding> states = new List<StateBinding>();
		public RuntimeAnimatorController runtimeAnimatorController;

		public bool isInitialized { get { return gameObject != null && gameObject.activeInHierarchy; } }

		/// <summary>Non-Unity: when parameter is set (SetTrigger, or SetBool/SetInteger to any value; "bool:NAME=true"
		/// only when the bool becomes that value), target.method(args) is called delay seconds later (0 = the end of
		/// that frame) if the target's object is still active.</summary>
		public void AddEvent(string parameter, float delay, Object target, string method, params object[] args) {
			events.Add(new AnimationEvent { parameter = parameter, delay = delay, target = target, method = method, args = args ?? new object[0] });
		}

		/// <summary>Non-Unity: b.OnStateEnter(this, default, 0) when parameter is set (at the end of that frame).</summary>
		public void AddStateBehaviour(string parameter, StateMachineBehaviour b) {
			states.Add(new StateBinding { parameter = parameter, behaviour = b });
		}

		public void SetTrigger(string name) {
			triggers.Add(name);
			Raise(name, null);
		}

		public void ResetTrigger(string name) { triggers.Remove(name); }

		public bool GetBool(string name) {
			bool v;
			return bools.TryGetValue(name, out v) ? v : triggers.Contains(name);
		}

		public void SetBool(string name, bool value) {
			bool old;
			bool changed = !bools.TryGetValue(name, out old) || old != value;
			bools[name] = value;
			Raise(name, changed ? "bool:" + name + "=" + (value ? "true" : "false") : null);
		}

		public int GetInteger(string name) {
			int v;
			return ints.TryGetValue(name, out v) ? v : 0;
		}

		public void SetInteger(string name, int value) {
			int old;
			bool changed = !ints.TryGetValue(name, out old) || old != value;
			ints[name] = value;
			Raise(name, changed ? "int:" + name + "=" + value : null);
		}

		private void Raise(string name, string valued) {
			if (gameObject == null || !gameObject.activeInHierarchy || gameObject.isAsset)
				return;
			foreach (AnimationEvent e in events.ToArray())
				if (e.parameter == name || (valued != null && e.parameter == valued))
					Engine.AddDueCall(e.delay, e.target, e.method, e.args);
			foreach (StateBinding s in states.ToArray())
				if (s.parameter == name || (valued != null && s.parameter == valued))
					Engine.AddStateEnter(this, s.behaviour);
		}
	}
}
