// Stand-in for the Unity engine's synchronization context of the main thread: work posted to it (such as a task
// continuation scheduled with TaskScheduler.FromCurrentSynchronizationContext) runs on the main thread in the frame
// loop, after Update and the coroutines, as in Unity.
using System;
using System.Collections.Generic;
using System.Threading;

namespace UnityEngine {
	internal sealed class UnitySynchronizationContext : SynchronizationContext {
		private readonly Queue<KeyValuePair<SendOrPostCallback, object>> posted = new Queue<KeyValuePair<SendOrPostCallback, object>>();

		public override void Post(SendOrPostCallback d, object state) {
			lock (posted)
				posted.Enqueue(new KeyValuePair<SendOrPostCallback, object>(d, state));
		}

		/// <summary>Runs the work posted before this call.</summary>
		internal void ExecuteTasks() {
			KeyValuePair<SendOrPostCallback, object>[] work;
			lock (posted) {
				work = posted.ToArray();
				posted.Clear();
			}
			foreach (KeyValuePair<SendOrPostCallback, object> w in work) {
				try {
					w.Key(w.Value);
				} catch (Exception e) {
					Engine.ReportException(e, "posted task");
				}
			}
		}

		internal void Clear() {
			lock (posted)
				posted.Clear();
		}
	}
}
