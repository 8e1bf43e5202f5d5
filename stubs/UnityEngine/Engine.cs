// Part of the Unity engine stand-in (not a Unity API): the frame loop that plays Unity's part. It keeps the scene's
// objects, calls the scripts' lifecycle methods in the project's script execution order, steps coroutines, raises
// 2D triggers and animation events, destroys objects at the end of the frame and advances Time by a fixed step.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using UnityEngine.SceneManagement;

namespace UnityEngine {
	public static class Engine {
		private static readonly List<GameObject> sceneObjects = new List<GameObject>();
		private static readonly List<GameObject> assets = new List<GameObject>();
		private static readonly List<MonoBehaviour> scripts = new List<MonoBehaviour>();
		private static List<MonoBehaviour> sortedScripts;
		private static readonly List<Coroutine> coroutines = new List<Coroutine>();
		private static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		private static readonly List<DueCall> dueCalls = new List<DueCall>();
		private static readonly HashSet<(BoxCollider2D, BoxCollider2D)> overlaps = new HashSet<(BoxCollider2D, BoxCollider2D)>();
		internal static readonly List<string> notices = new List<string>();
		private static readonly UnitySynchronizationContext mainThreadContext = new UnitySynchronizationContext();
		internal static Thread mainThread;
		private static int counter;
		private static bool assetMode;
		internal static bool buildMode;
		internal static int quiet;

		private class DueCall {
			public float due;
			public Object target;
			public string method;
			public object[] args;
			public Animator animator;
			public StateMachineBehaviour behaviour;
		}

		// ---- the non-Unity API ----

		/// <summary>One frame: pending scene load, Start, Update, coroutines, work posted to the main thread, LateUpdate,
		/// 2D triggers, animation events due, end-of-frame Destroy; then Time advances by Time.deltaTime.</summary>
		public static void Frame() {
			Input.BeginFrame();
			SceneManager.LoadPending();
			foreach (MonoBehaviour mb in Sorted()) {
				if (!mb.started && mb.awoken && !mb.destroyed && mb.isActiveAndEnabled) {
					mb.started = true;
					CallMessage(mb, "Start");
				}
			}
			foreach (MonoBehaviour mb in Sorted())
				if (mb.started && !mb.destroyed && mb.isActiveAndEnabled)
					CallMessage(mb, "Update");
			StepCoroutines();
			mainThreadContext.ExecuteTasks();
			foreach (MonoBehaviour mb in Sorted())
				if (mb.started && !mb.destroyed && mb.isActiveAndEnabled)
					CallMessage(mb, "LateUpdate");
			// Triggers are raised here after LateUpdate, whereas Unity raises them in its physics
			// step, before Update.
			CheckTriggers();
			RunDueCalls();
			RunDestroyQueue();
			PlayerPrefs.FlushIfChanged();
			Input.EndFrame();
			Time.Advance();
		}

		/// <summary>Runs frames for s seconds of game time.</summary>
		public static void RunSeconds(float s) {
			int frames = (int)Math.Round(s / Time.Step);
			for (int i = 0; i < frames; i++)
				Frame();
		}

		/// <summary>Destroys everything (scene objects and assets), clears pending loads, resets Time and Input and
		/// re-reads PlayerPrefs from its file: a restart of the program. The calling thread becomes the main thread,
		/// with the engine's synchronization context.</summary>
		public static void Reset() {
			mainThread = Thread.CurrentThread;
			SynchronizationContext.SetSynchronizationContext(mainThreadContext);
			mainThreadContext.Clear();
			buildMode = false;
			assetMode = false;
			quiet = 0;
			foreach (GameObject go in SceneObjectsSnapshot())
				if (!go.destroyed && ReferenceEquals(go.transform.parent, null))
					DestroyNow(go);
			foreach (GameObject go in assets)
				MarkDestroyed(go);
			sceneObjects.Clear();
			assets.Clear();
			scripts.Clear();
			sortedScripts = null;
			coroutines.Clear();
			destroyQueue.Clear();
			dueCalls.Clear();
			overlaps.Clear();
			notices.Clear();
			Resources.Reset();
			SceneManager.Reset();
			Time.Reset();
			Input.Reset();
			PlayerPrefs.Reload();
		}

		/// <summary>Runs make in asset mode: every GameObject created inside is a prefab asset (not in the scene,
		/// no lifecycle). Returns the root.</summary>
		public static GameObject CreateAsset(System.Func<GameObject> make) {
			bool before = assetMode;
			assetMode = true;
			try {
				return make();
			} finally {
				assetMode = before;
			}
		}

		/// <summary>Every GameObject of the loaded scene, in creation order.</summary>
		public static List<GameObject> AllSceneObjects() { return SceneObjectsSnapshot(); }

		// ---- bookkeeping used by the stand-in ----

		internal static int NextIndex() { return ++counter; }

		internal static List<GameObject> SceneObjectsSnapshot() {
			List<GameObject> list = new List<GameObject>(sceneObjects.Count);
			foreach (GameObject go in sceneObjects)
				if (!go.destroyed)
					list.Add(go);
			return list;
		}

		internal static bool Quiet { get { return quiet > 0 || buildMode; } }

		internal static void ObjectCreated(GameObject go) {
			go.creationIndex = NextIndex();
			go.isAsset = assetMode;
			if (assetMode)
				assets.Add(go);
			else
				sceneObjects.Add(go);
		}

		internal static void ComponentAdded(Component c) {
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null || c.gameObject.isAsset)
				return;
			scripts.Add(mb);
			sortedScripts = null;
			if (!Quiet && c.gameObject.activeInHierarchy)
				Activate(new List<MonoBehaviour> { mb });
		}

		internal static void EnabledChanged(Behaviour b) {
			MonoBehaviour mb = b as MonoBehaviour;
			if (mb == null || mb.gameObject == null || mb.gameObject.isAsset || Quiet || mb.destroyed)
				return;
			if (!mb.gameObject.activeInHierarchy)
				return;
			if (mb.enabled)
				Activate(new List<MonoBehaviour> { mb });
			else if (mb.onEnableCalled) {
				mb.onEnableCalled = false;
				CallMessage(mb, "OnDisable");
			}
		}

		/// <summary>Called after an object's activeSelf or parent changed; was = activeInHierarchy before.</summary>
		internal static void ActiveChanged(GameObject go, bool was) {
			if (go.isAsset || Quiet || go.destroyed)
				return;
			bool now = go.activeInHierarchy;
			if (now == was)
				return;
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			CollectActive(go, list);
			if (now)
				Activate(list);
			else
				foreach (MonoBehaviour mb in list)
					if (mb.onEnableCalled && !mb.destroyed) {
						mb.onEnableCalled = false;
						CallMessage(mb, "OnDisable");
					}
		}

		/// <summary>The scripts of go and of its descendants that are active below go (go itself counted as active).</summary>
		private static void CollectActive(GameObject go, List<MonoBehaviour> list) {
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour && !c.destroyed)
					list.Add((MonoBehaviour)c);
			foreach (Transform child in go.transform.children.ToArray())
				if (child.gameObject.activeSelf)
					CollectActive(child.gameObject, list);
		}

		/// <summary>Awake (once) then OnEnable (if enabled) for each script, in script execution order.</summary>
		internal static void Activate(List<MonoBehaviour> list) {
			list.Sort(Compare);
			foreach (MonoBehaviour mb in list) {
				if (mb.destroyed || mb.gameObject == null || !mb.gameObject.activeInHierarchy)
					continue;
				if (!mb.awoken) {
					mb.awoken = true;
					CallMessage(mb, "Awake");
				}
				if (mb.enabled && !mb.onEnableCalled && !mb.destroyed && mb.gameObject.activeInHierarchy) {
					mb.onEnableCalled = true;
					CallMessage(mb, "OnEnable");
				}
			}
		}

		/// <summary>After a scene build: Awake/OnEnable for every active script of the scene.</summary>
		internal static void ActivateScene() {
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (MonoBehaviour mb in scripts)
				if (!mb.destroyed && mb.gameObject.activeInHierarchy)
					list.Add(mb);
			Activate(list);
		}

		private static int Compare(MonoBehaviour a, MonoBehaviour b) {
			int ra = ExecutionOrder.Rank(a.GetType()), rb = ExecutionOrder.Rank(b.GetType());
			if (ra != rb)
				return ra.CompareTo(rb);
			return a.creationIndex.CompareTo(b.creationIndex);
		}

		private static List<MonoBehaviour> Sorted() {
			if (sortedScripts == null) {
				scripts.RemoveAll(s => s.destroyed);
				sortedScripts = new List<MonoBehaviour>(scripts);
				sortedScripts.Sort(Compare);
			}
			return new List<MonoBehaviour>(sortedScripts);
		}

		internal static void CallMessage(MonoBehaviour mb, string message) {
			if (Reflect.Find(mb.GetType(), message, 0) == null)
				return;
			object result = Reflect.Call(mb, message, null);
			if (result is IEnumerator)
				StartCoroutine(mb, (IEnumerator)result);
		}

		/// <summary>Something the user should see (a scene not built, an exception in game code): the host prints
		/// these after each command; with GAME_DEBUG_LOG=1 they also go to stderr at once.</summary>
		internal static void Report(string message) {
			if (notices.Count > 200)
				notices.RemoveAt(0);
			notices.Add(message);
			if (Environment.GetEnvironmentVariable("GAME_DEBUG_LOG") == "1")
				Console.Error.WriteLine(message);
		}

		internal static void ReportException(Exception e, string where) {
			// The first frame with a file and line (the game's or the setup's code), else the first frame.
			string top = "";
			if (e.StackTrace != null) {
				string[] frames = e.StackTrace.Split('\n');
				top = frames[0].Trim();
				foreach (string f in frames)
					if (f.Contains(":line ")) { top = f.Trim(); break; }
			}
			Report("exception in " + where + ": " + e.GetType().Name + ": " + e.Message + " " + top);
			if (Environment.GetEnvironmentVariable("GAME_DEBUG_LOG") == "1")
				Console.Error.WriteLine(e);
		}

		// ---- scenes ----

		internal static void BuildScene(System.Action build) {
			foreach (GameObject go in SceneObjectsSnapshot())
				if (!go.destroyed && ReferenceEquals(go.transform.parent, null))
					DestroyNow(go);
			sceneObjects.Clear();
			scripts.RemoveAll(s => s.destroyed);
			sortedScripts = null;
			coroutines.Clear();
			dueCalls.Clear();
			overlaps.Clear();
			buildMode = true;
			try {
				build();
			} catch (Exception e) {
				ReportException(e, "scene build");
			} finally {
				buildMode = false;
			}
			ActivateScene();
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine) {
			Coroutine c = new Coroutine { owner = owner, routine = routine };
			Step(c);
			if (!c.done)
				coroutines.Add(c);
			return c;
		}

		private static void StepCoroutines() {
			foreach (Coroutine c in coroutines.ToArray()) {
				if (c.done)
					continue;
				if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) {
					c.done = true;
					continue;
				}
				object waitingOn = c.routine.Current;
				if (waitingOn is AsyncOperation && !((AsyncOperation)waitingOn).isDone)
					continue;
				if (waitingOn is Coroutine && !((Coroutine)waitingOn).done)
					continue;
				Step(c);
			}
			coroutines.RemoveAll(c => c.done);
		}

		private static void Step(Coroutine c) {
			try {
				if (!c.routine.MoveNext())
					c.done = true;
				else if (c.routine.Current is IEnumerator)
					c.routine = Nest(c.routine, (IEnumerator)c.routine.Current);
			} catch (Exception e) {
				c.done = true;
				ReportException(e, c.owner.GetType().Name + " coroutine");
			}
		}

		private static IEnumerator Nest(IEnumerator outer, IEnumerator inner) {
			while (inner.MoveNext())
				yield return inner.Current;
			while (outer.MoveNext())
				yield return outer.Current;
		}

		// ---- 2D triggers ----

		private static void CheckTriggers() {
			List<BoxCollider2D> boxes = new List<BoxCollider2D>();
			foreach (GameObject go in sceneObjects)
				if (!go.destroyed && go.activeInHierarchy)
					foreach (Component c in go.components)
						if (c is BoxCollider2D && ((BoxCollider2D)c).enabled && !c.destroyed)
							boxes.Add((BoxCollider2D)c);
			HashSet<(BoxCollider2D, BoxCollider2D)> now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
			List<(BoxCollider2D, BoxCollider2D)> began = new List<(BoxCollider2D, BoxCollider2D)>();
			// Every overlapping pair of enabled boxes on different active objects counts, even
			// when neither collider has isTrigger set and no Rigidbody2D is involved; Unity sends
			// OnTriggerEnter2D only when at least one collider is a trigger and at least one
			// object has a Rigidbody2D.
			for (int i = 0; i < boxes.Count; i++)
				for (int j = i + 1; j < boxes.Count; j++) {
					if (boxes[i].gameObject == boxes[j].gameObject || !boxes[i].Overlaps(boxes[j]))
						continue;
					var pair = (boxes[i], boxes[j]);
					now.Add(pair);
					if (!overlaps.Contains(pair))
						began.Add(pair);
				}
			overlaps.Clear();
			overlaps.UnionWith(now);
			// Only the start of an overlap is sent; Unity also sends OnTriggerStay2D while the
			// overlap lasts and OnTriggerExit2D when it ends.
			foreach (var pair in began) {
				SendTrigger(pair.Item1, pair.Item2);
				SendTrigger(pair.Item2, pair.Item1);
			}
		}

		private static void SendTrigger(BoxCollider2D self, BoxCollider2D other) {
			if (self.destroyed || other.destroyed)
				return;
			foreach (Component c in self.gameObject.components.ToArray())
				if (c is MonoBehaviour && !c.destroyed && Reflect.Find(c.GetType(), "OnTriggerEnter2D", 1) != null)
					Reflect.Call(c, "OnTriggerEnter2D", new object[] { other });
		}

		// ---- animation events ----

		internal static void AddDueCall(float delay, Object target, string method, object[] args) {
			dueCalls.Add(new DueCall { due = Time.time + delay, target = target, method = method, args = args });
		}

		internal static void AddStateEnter(Animator animator, StateMachineBehaviour behaviour) {
			dueCalls.Add(new DueCall { due = Time.time, animator = animator, behaviour = behaviour });
		}

		private static void RunDueCalls() {
			for (int round = 0; round < 100; round++) {
				List<DueCall> due = dueCalls.FindAll(d => d.due <= Time.time + 0.0001f);
				if (due.Count == 0)
					return;
				dueCalls.RemoveAll(d => due.Contains(d));
				foreach (DueCall d in due) {
					if (d.behaviour != null) {
						if (d.animator == null)
							continue;
						try {
							d.behaviour.OnStateEnter(d.animator, default(AnimatorStateInfo), 0);
						} catch (Exception e) {
							ReportException(e, d.behaviour.GetType().Name + ".OnStateEnter");
						}
					} else
						InvokeOn(d.target, d.method, d.args);
				}
			}
		}

		/// <summary>Calls method on a component, or on every component of a GameObject that has it, if the target's
		/// object is active in the hierarchy.</summary>
		internal static void InvokeOn(Object target, string method, object[] args) {
			if (target == null)
				return;
			GameObject go = target is GameObject ? (GameObject)target : (target is Component ? ((Component)target).gameObject : null);
			if (go != null && !go.activeInHierarchy)
				return;
			if (target is GameObject) {
				foreach (Component c in go.components.ToArray())
					if (!c.destroyed && Reflect.Has(c, method, args == null ? 0 : args.Length))
						Reflect.Call(c, method, args);
			} else
				Reflect.Call(target, method, args);
		}

		// ---- destruction ----

		internal static void ScheduleDestroy(Object obj, float delay) {
			if (Object.IsNull(obj))
				return;
			GameObject go = obj as GameObject ?? (obj is Component ? ((Component)obj).gameObject : null);
			if (go != null && go.isAsset && !assetMode)
				return;
			destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
		}

		private static void RunDestroyQueue() {
			List<KeyValuePair<Object, float>> due = destroyQueue.FindAll(p => p.Value <= Time.time + 0.0001f);
			destroyQueue.RemoveAll(p => p.Value <= Time.time + 0.0001f);
			foreach (var p in due)
				DestroyNow(p.Key);
		}

		internal static void DestroyNow(Object obj) {
			if (Object.IsNull(obj))
				return;
			if (obj is GameObject) {
				GameObject go = (GameObject)obj;
				List<GameObject> tree = new List<GameObject>();
				Collect(go, tree);
				if (go.activeInHierarchy)
					foreach (GameObject g in tree)
						if (g.activeInHierarchy)
							foreach (Component c in g.components.ToArray())
								Disable(c);
				foreach (GameObject g in tree)
					foreach (Component c in g.components.ToArray())
						if (c is MonoBehaviour && ((MonoBehaviour)c).awoken && !c.destroyed)
							CallMessage((MonoBehaviour)c, "OnDestroy");
				Transform parent = go.transform.parent;
				if (!ReferenceEquals(parent, null))
					parent.children.Remove(go.transform);
				foreach (GameObject g in tree)
					MarkDestroyed(g);
				sortedScripts = null;
			} else if (obj is Component) {
				Component c = (Component)obj;
				// Destroying a Transform does nothing here and reports nothing, whereas Unity logs
				// an error saying the Transform cannot be destroyed.
				if (c is Transform)
					return;
				Disable(c);
				if (c is MonoBehaviour && ((MonoBehaviour)c).awoken)
					CallMessage((MonoBehaviour)c, "OnDestroy");
				c.destroyed = true;
				if (c.gameObject != null)
					c.gameObject.components.Remove(c);
				sortedScripts = null;
			} else
				obj.destroyed = true;
		}

		private static void Disable(Component c) {
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && mb.onEnableCalled && !mb.destroyed) {
				mb.onEnableCalled = false;
				CallMessage(mb, "OnDisable");
			}
		}

		private static void Collect(GameObject go, List<GameObject> list) {
			list.Add(go);
			foreach (Transform child in go.transform.children.ToArray())
				Collect(child.gameObject, list);
		}

		private static void MarkDestroyed(GameObject go) {
			go.destroyed = true;
			foreach (Component c in go.components) {
				c.destroyed = true;
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null)
					foreach (Coroutine co in coroutines)
						if (co.owner == mb)
							co.done = true;
			}
			sceneObjects.Remove(go);
		}
	}
}
