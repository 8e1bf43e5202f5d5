// Stand-in for the Unity engine's UnityEvent family: "persistent calls" as the inspector wires them
// (AddCall: target.method(args) by reflection, copied by Instantiate with the target remapped) and runtime
// listeners (AddListener, not copied). Invoke runs the persistent calls, then the listeners, as Unity does.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events {
	public delegate void UnityAction();

	public delegate void UnityAction<T0>(T0 arg0);

	[Serializable]
	internal class PersistentCall {
		public Object target;
		public string method;
		public object[] args;
	}

	public abstract class UnityEventBase {
		internal List<PersistentCall> calls = new List<PersistentCall>();

		/// <summary>Non-Unity: wires target.method(args) as the inspector would (public or private method).
		/// With no args, an event that carries a value (UnityEvent&lt;T&gt;) passes that value (a method without parameters is called without it, as Unity's "Void" mode).</summary>
		public void AddCall(Object target, string method, params object[] args) {
			calls.Add(new PersistentCall { target = target, method = method, args = args ?? new object[0] });
		}

		public int GetPersistentEventCount() { return calls.Count; }

		public string GetPersistentMethodName(int index) { return calls[index].method; }

		public Object GetPersistentTarget(int index) { return calls[index].target; }

		public abstract void RemoveAllListeners();

		internal UnityEventBase CopyWith(Dictionary<object, object> map) {
			UnityEventBase copy = (UnityEventBase)Activator.CreateInstance(GetType(), true);
			foreach (PersistentCall c in calls) {
				object mapped;
				Object target = c.target != null && map.TryGetValue(c.target, out mapped) ? (Object)mapped : c.target;
				copy.calls.Add(new PersistentCall { target = target, method = c.method, args = c.args });
			}
			return copy;
		}

		protected void InvokePersistent(object[] dynamicArgs) {
			foreach (PersistentCall c in calls.ToArray()) {
				if (c.target == null)
					continue;
				Reflect.Call(c.target, c.method, c.args.Length == 0 && Reflect.Has(c.target, c.method, dynamicArgs.Length) ? dynamicArgs : c.args);
			}
		}
	}

	public class UnityEvent : UnityEventBase {
		[NonSerialized] private List<UnityAction> listeners = new List<UnityAction>();

		public void AddListener(UnityAction call) { listeners.Add(call); }

		public void RemoveListener(UnityAction call) { listeners.Remove(call); }

		public override void RemoveAllListeners() { listeners.Clear(); }

		public void Invoke() {
			InvokePersistent(new object[0]);
			foreach (UnityAction a in listeners.ToArray())
				a();
		}
	}

	public class UnityEvent<T0> : UnityEventBase {
		[NonSerialized] private List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

		public void AddListener(UnityAction<T0> call) { listeners.Add(call); }

		public void RemoveListener(UnityAction<T0> call) { listeners.Remove(call); }

		public override void RemoveAllListeners() { listeners.Clear(); }

		public void Invoke(T0 arg0) {
			InvokePersistent(new object[] { arg0 });
			foreach (UnityAction<T0> a in listeners.ToArray())
				a(arg0);
		}
	}
}
