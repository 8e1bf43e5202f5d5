// Stand-in for the Unity engine's UnityEvent family: "persistent calls" as the inspector wires them
// (AddCall: target.method(args) by reflection, copied by Instantiate with the target remapped). Invoke runs them.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events {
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
		public void Invoke() {
			InvokePersistent(new object[0]);
		}
	}

	public class UnityEvent<T0> : UnityEventBase {
		public void Invoke(T0 arg0) {
			InvokePersistent(new object[] { arg0 });
		}
	}
}
