// Stand-in for Unity's player loop: lifecycle messages, frames of simulated time (1/30 s),
// coroutines, Invoke, Destroy and Instantiate's deep copy. The host (host/) calls Engine.Step.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Each Step runs, in order, a pending scene load, then Start, FixedUpdate and Update of live
	/// MonoBehaviours, then coroutines, due Invokes, the frame hooks, LateUpdate and due Destroys.
	/// Unlike Unity, deltaTime never varies.
	/// </summary>
	public static class Engine
	{
		public const float FrameTime = 1f / 30f;
		internal static readonly List<GameObject> roots = new List<GameObject>();
		internal static readonly HashSet<GameObject> keep = new HashSet<GameObject>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
		static readonly HashSet<Component> awoken = new HashSet<Component>();
		static readonly HashSet<Component> started = new HashSet<Component>();
		static readonly Dictionary<Type, Dictionary<string, MethodInfo>> methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();

		/// <summary>Frame hooks of other stand-ins (DOTween); each returns true while it has finite work pending.</summary>
		public static readonly List<Func<bool>> updaters = new List<Func<bool>>();
		/// <summary>What the frame hooks answered at the last Step: true while one has finite work pending.</summary>
		static bool updatersPending;
		static int frameCount;
		/// <summary>Objects the host keeps out of the scene as prefabs: inactive, their copies active.</summary>
		public static readonly HashSet<GameObject> prefabs = new HashSet<GameObject>();

		class Invocation
		{
			public MonoBehaviour target;
			public string method;
			public float time;
		}

		public static IEnumerable<GameObject> Roots { get { return roots.ToList(); } }

		/// <summary>True while a coroutine, an Invoke, a pending Destroy or a finite tween waits.</summary>
		public static bool Busy {
			get {
				return coroutines.Any(c => !c.stopped && !c.finished) || invokes.Count > 0 || doomed.Count > 0
					|| SceneManagement.SceneManager.pending != null || updatersPending;
			}
		}

		public static IEnumerable<GameObject> Tree(GameObject go)
		{
			yield return go;
			foreach (Transform c in go.transform.children.ToList())
				foreach (GameObject g in Tree(c.gameObject)) yield return g;
		}

		public static IEnumerable<Component> AllComponents()
		{
			return roots.ToList().SelectMany(Tree).SelectMany(g => g.components.ToList()).Where(c => !c.destroyed);
		}

		internal static MethodInfo FindMethod(Type type, string name)
		{
			if (!methods.TryGetValue(type, out Dictionary<string, MethodInfo> byName)) methods[type] = byName = new Dictionary<string, MethodInfo>();
			if (byName.TryGetValue(name, out MethodInfo found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length == 0);
			byName[name] = found;
			return found;
		}

		internal static void Call(Component c, string message)
		{
			if (!(c is MonoBehaviour mb) || c.destroyed) return;
			MethodInfo m = FindMethod(c.GetType(), message);
			if (m == null) return;
			object result;
			try {
				result = m.Invoke(c, null);
			} catch (TargetInvocationException e) {
				Debug.LogException(e.InnerException);
				return;
			}
			if (result is IEnumerator routine) mb.StartCoroutine(routine);
		}

		internal static Component Attach(GameObject go, Type t)
		{
			foreach (RequireComponent r in t.GetCustomAttributes<RequireComponent>(true))
				if (go.GetComponent(r.m_Type0) == null) Attach(go, r.m_Type0);
			Component c = (Component)Activator.CreateInstance(t, true);
			c.owner = go;
			go.components.Add(c);
			if (go.activeInHierarchy) Wake(c);
			return c;
		}

		static void Wake(Component c)
		{
			if (awoken.Add(c)) Call(c, "Awake");
			if (c is Behaviour b && b.enabled && c.gameObject.activeInHierarchy) Call(c, "OnEnable");
		}

		internal static void ActiveChanged(GameObject go, bool nowActive)
		{
			foreach (Component c in go.components.ToList()) {
				if (nowActive) {
					Wake(c);
				} else if (awoken.Contains(c)) {
					if (c is Behaviour b && b.enabled) Call(c, "OnDisable");
					if (c is MonoBehaviour mb) StopCoroutines(mb, null);
				}
			}
			foreach (Transform child in go.transform.children.ToList())
				if (child.gameObject.activeSelfFlag) ActiveChanged(child.gameObject, nowActive);
		}

		/// <summary>Runs one frame of 1/30 s of simulated time.</summary>
		public static void Step()
		{
			SceneManagement.SceneManager.LoadPending();
			frameCount++;
			Time.deltaTime = FrameTime;
			Time.time += FrameTime;
			List<Component> live = new List<Component>();
			foreach (GameObject root in roots.ToList()) Live(root, live);
			foreach (Component c in live)
				if (started.Add(c)) Call(c, "Start");
			// Runs exactly once per Step because the fixed step equals the frame; Unity may run
			// FixedUpdate zero or several times in a frame.
			foreach (Component c in live) Call(c, "FixedUpdate");
			foreach (Component c in live) Call(c, "Update");
			foreach (Coroutine co in coroutines.ToList()) Resume(co);
			coroutines.RemoveAll(co => co.stopped || co.finished);
			foreach (Invocation inv in invokes.ToList()) {
				if (inv.time > Time.time) continue;
				invokes.Remove(inv);
				if (inv.target.destroyed) continue;
				MethodInfo m = FindMethod(inv.target.GetType(), inv.method);
				try {
					m.Invoke(inv.target, null);
				} catch (TargetInvocationException e) {
					Debug.LogException(e.InnerException);
				}
			}
			updatersPending = false;
			foreach (Func<bool> u in updaters.ToList()) updatersPending |= u();
			foreach (Component c in live) Call(c, "LateUpdate");
			foreach (KeyValuePair<Object, float> d in doomed.ToList()) {
				if (d.Value > Time.time) continue;
				doomed.Remove(d);
				DestroyNow(d.Key);
			}
		}

		static void Live(GameObject go, List<Component> live)
		{
			if (!go.activeSelfFlag || go.destroyed) return;
			foreach (Component c in go.components)
				if (c is MonoBehaviour b && b.enabled) live.Add(c);
			foreach (Transform child in go.transform.children) Live(child.gameObject, live);
		}

		internal static void Destroy(Object obj, float t)
		{
			if (obj == null) return;
			doomed.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj == null) return;
			if (obj is Component comp) {
				if (comp is Behaviour b && b.enabled && comp.gameObject.activeInHierarchy) Call(comp, "OnDisable");
				// OnDestroy is sent whether or not the component was ever awoken, here and for
				// whole objects below; Unity sends it only to objects that have been active.
				Call(comp, "OnDestroy");
				comp.destroyed = true;
				comp.gameObject.components.Remove(comp);
				if (comp is MonoBehaviour mb) StopCoroutines(mb, null);
				return;
			}
			GameObject go = obj as GameObject;
			if (go == null) { obj.destroyed = true; return; }
			if (go.activeInHierarchy) ActiveChanged(go, false);
			foreach (GameObject g in Tree(go).ToList()) {
				foreach (Component c in g.components.ToList()) {
					Call(c, "OnDestroy");
					c.destroyed = true;
					awoken.Remove(c);
					started.Remove(c);
				}
				g.destroyed = true;
			}
			Transform p = go.transform.parentTransform;
			if (p != null) p.children.Remove(go.transform); else roots.Remove(go);
			keep.Remove(go);
			invokes.RemoveAll(i => i.target.destroyed);
		}

		/// <summary>Ends every object of the scene but those kept by DontDestroyOnLoad.</summary>
		internal static void ClearScene()
		{
			foreach (GameObject go in roots.ToList())
				if (!keep.Contains(go)) DestroyNow(go);
			doomed.Clear();
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine { owner = owner, routine = routine };
			co.stack.Push(routine);
			coroutines.Add(co);
			Resume(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner, IEnumerator routine)
		{
			foreach (Coroutine co in coroutines)
				if (co.owner == (object)owner && (routine == null || co.routine == routine)) co.stopped = true;
		}

		static bool Waiting(Coroutine co)
		{
			object w = co.waitingOn;
			if (w == null) return false;
			if (w is float until) return until > Time.time + 1e-4f;
			if (w is Coroutine inner) return !(inner.finished || inner.stopped);
			if (w is CustomYieldInstruction custom) return custom.keepWaiting;
			if (w is WWW www) return !www.isDone;
			return false;
		}

		static void Resume(Coroutine co)
		{
			if (co.stopped || co.finished || co.owner.destroyed) { co.stopped = true; return; }
			if (co.frame == frameCount || Waiting(co)) return;
			co.waitingOn = null;
			while (co.stack.Count > 0) {
				IEnumerator top = co.stack.Peek();
				bool more;
				try {
					more = top.MoveNext();
				} catch (Exception e) {
					Debug.LogException(e);
					co.stopped = true;
					return;
				}
				if (co.stopped) return;
				if (!more) { co.stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator nested && !(y is CustomYieldInstruction)) { co.stack.Push(nested); continue; }
				co.frame = frameCount;
				// Any other yielded value, WaitForEndOfFrame included, only waits until the next
				// Step; Unity resumes WaitForEndOfFrame later in the same frame.
				co.waitingOn = y is WaitForSeconds wait ? Time.time + wait.seconds : y;
				return;
			}
			co.finished = true;
		}

		internal static void Invoke(MonoBehaviour target, string method, float time)
		{
			invokes.Add(new Invocation { target = target, method = method, time = Time.time + time });
		}

		/// <summary>Instantiate: copies the object and its children; references into the copied tree are re-pointed.</summary>
		internal static GameObject Clone(GameObject source, Transform parent)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = CopyTree(source, map);
			foreach (KeyValuePair<Object, Object> pair in map.ToList())
				if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
			bool active = copy.activeSelfFlag;
			copy.activeSelfFlag = false;
			copy.transform.SetParent(parent, false);
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localScale = source.transform.localScale;
			copy.activeSelfFlag = active;
			if (copy.activeInHierarchy) ActiveChanged(copy, true);
			return copy;
		}

		static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name + (map.Count == 0 ? "(Clone)" : string.Empty));
			copy.activeSelfFlag = false;
			copy.tag = source.tag;
			map[source] = copy;
			map[source.transform] = copy.transform;
			foreach (Component c in source.components.Skip(1)) {
				Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
				cc.owner = copy;
				copy.components.Add(cc);
				map[c] = cc;
			}
			foreach (Transform child in source.transform.children) {
				GameObject childCopy = CopyTree(child.gameObject, map);
				childCopy.activeSelfFlag = false;
				childCopy.transform.SetParent(copy.transform, false);
				childCopy.transform.localPosition = child.localPosition;
				childCopy.transform.localScale = child.localScale;
				childCopy.activeSelfFlag = child.gameObject.activeSelfFlag;
			}
			copy.activeSelfFlag = source.activeSelfFlag || prefabs.Contains(source);
			return copy;
		}

		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != null && t != typeof(Component); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (f.IsInitOnly || f.IsNotSerialized) continue;
					if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null && !(t.Namespace ?? string.Empty).StartsWith("UnityEngine")) continue;
					f.SetValue(to, CopyValue(f.GetValue(from), map));
				}
			}
		}

		static object CopyValue(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
			// A copy gets its own event: listeners added at run time are not copied, as in Unity.
			for (Type t = value?.GetType(); t != null; t = t.BaseType)
				if (t == typeof(Events.UnityEvent) || t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Events.UnityEvent<>)) return Activator.CreateInstance(value.GetType());
			if (value is Array array) {
				Array copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map), i);
				return copy;
			}
			if (value is IList list && value.GetType().IsGenericType) {
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) copy.Add(CopyValue(item, map));
				return copy;
			}
			// Anything else, including a Serializable class or a Dictionary, is shared by
			// reference with the original. Unity deep-copies serializable classes and leaves
			// unserialized fields at the new instance's initial value.
			return value;
		}
	}

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public void Reset() { }
	}

	public static class Time
	{
		public static float deltaTime = Engine.FrameTime;
		public static float fixedDeltaTime = Engine.FrameTime;
		public static float time;
	}
}
