// Stand-in for Unity's engine (UnityEngine): the player loop that the example drives: scenes, life cycle, messages,
// invokes, coroutines, destroys and the frame step. It is not Unity; it only runs the scripts as Unity would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal class Timed { public MonoBehaviour owner; public string name; public float due; public Object target; }

		internal static readonly List<GameObject> all = new List<GameObject>();
		internal static readonly List<Transform> roots = new List<Transform>();
		internal static readonly List<Timed> invokes = new List<Timed>(), destroys = new List<Timed>();
		internal static readonly List<Coroutine> routines = new List<Coroutine>();
		static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
		static readonly List<Action> nextFrame = new List<Action>();
		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
		internal static int building, loadedLevel = -1, pendingLoad = -1;

		/// <summary>Raised once a frame after Update, for stand-ins that animate.</summary>
		public static event Action Frame;

		public static IEnumerable<GameObject> Objects => all.Where(g => !g.destroyed && !g.IsAsset);
		/// <summary>The components of the active scene objects, parents before children.</summary>
		internal static List<Component> ActiveComponents()
		{
			var list = new List<Component>();
			for (int i = 0; i < roots.Count; i++) Gather(roots[i], list);
			return list;
		}

		static void Gather(Transform t, List<Component> list)
		{
			GameObject g = t.gameObject;
			if (g.destroyed || !g.activeSelf_ || g.asset) return;
			list.AddRange(g.components.Where(c => !c.destroyed));
			for (int i = 0; i < t.children.Count; i++) Gather(t.children[i], list);
		}

		static IEnumerable<MonoBehaviour> Live() => ActiveComponents().OfType<MonoBehaviour>();

		public static void RegisterScene(int index, Action build) => scenes[index] = build;
		public static void NextFrame(Action a) => nextFrame.Add(a);
		public static void MarkAsset(GameObject go) { go.asset = true; }

		public static void SendToAll(string method, params object[] args)
		{
			foreach (var b in Live()) Call(b, method, args ?? Array.Empty<object>());
		}

		public static void LoadScene(int index)
		{
			pendingLoad = -1;
			foreach (var t in roots.ToList()) DestroyNow(t.gameObject);
			all.Clear(); roots.Clear(); invokes.Clear(); destroys.Clear(); routines.Clear();
			Resources.prefabs.Clear();
			loadedLevel = index;
			building++;
			try { scenes[index](); } finally { building--; }
			foreach (var t in roots.ToList()) Awaken(t.gameObject);
		}

		internal static void RequestLoad(int index) => pendingLoad = index;

		public static void Step(float dt = 0.02f)
		{
			Time.deltaTime = dt;
			Time.time += dt;
			var actions = nextFrame.ToList(); nextFrame.Clear();
			foreach (var a in actions) Guard(a);
			var live = Live().ToList();
			foreach (var b in live) if (!b.started && Running(b, false)) { b.started = true; Call(b, "Start"); }
			// FixedUpdate runs exactly once per Step, whatever dt is; Unity runs it zero or more
			// times a frame, once for each fixed timestep that has passed.
			foreach (var b in live) if (Running(b, true)) Call(b, "FixedUpdate");
			Physics2D.Step(dt);
			foreach (var b in live) if (Running(b, true)) Call(b, "Update");
			foreach (var i in invokes.Where(i => i.due <= Time.time).ToList())
			{
				invokes.Remove(i);
				if (!i.owner.destroyed) Call(i.owner, i.name);
			}
			foreach (var r in routines.ToList())
				if (!r.done && r.wakeAt <= Time.time) Resume(r);
			routines.RemoveAll(r => r.done);
			Guard(() => Frame?.Invoke());
			foreach (var d in destroys.Where(d => d.due <= Time.time).ToList())
			{
				destroys.Remove(d);
				if (d.target is GameObject g) DestroyNow(g);
				else if (d.target is Component c && !c.destroyed) DestroyComponent(c);
			}
			if (pendingLoad >= 0) LoadScene(pendingLoad);
		}

		static bool Running(MonoBehaviour b, bool started) => b.started == started && b.enabled && !b.destroyed && b.gameObject.activeInHierarchy;

		static void Guard(Action a)
		{
			try { a(); } catch (Exception e) { Debug.LogError((e is TargetInvocationException t ? t.InnerException : e).ToString()); }
		}

		// --- messages
		internal static MethodInfo Find(Type type, string name, int args)
		{
			if (methods.TryGetValue((type, name, args), out var m)) return m;
			for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args);
			return methods[(type, name, args)] = m;
		}

		/// <summary>Calls a method by name with the given arguments (or none, where it takes none); false when missing.</summary>
		internal static bool Call(MonoBehaviour b, string name, params object[] args)
		{
			var m = Find(b.GetType(), name, args.Length) ?? (args.Length > 0 ? Find(b.GetType(), name, 0) : null);
			if (m == null) return false;
			object[] a = m.GetParameters().Length == 0 ? null : args;
			object result = null;
			Guard(() => result = m.Invoke(b, a));
			if (result is IEnumerator e && name == "Start") StartRoutine(b, e, null);
			return true;
		}

		// --- life cycle
		internal static void Wake(Component c)
		{
			if (!(c is MonoBehaviour b) || b.destroyed) return;
			if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
			if (b.enabled && !b.live && !b.destroyed && b.gameObject.activeInHierarchy) { b.live = true; Call(b, "OnEnable"); }
		}

		internal static void Awaken(GameObject g)
		{
			if (building > 0 || !g.activeInHierarchy) return;
			foreach (var c in g.components.ToList()) { if (!g.activeInHierarchy) return; Wake(c); }
			foreach (Transform t in g.transform) Awaken(t.gameObject);
		}

		internal static void Disable(GameObject g)
		{
			if (building > 0) return;
			foreach (var b in g.components.OfType<MonoBehaviour>().ToList())
			{
				if (b.live) { b.live = false; Call(b, "OnDisable"); }
				routines.ForEach(r => { if (r.owner == b) r.done = true; });
			}
			foreach (Transform t in g.transform) if (t.gameObject.activeSelf) Disable(t.gameObject);
		}

		internal static void Destroy(Object obj, float delay)
		{
			if (obj == null) return;
			destroys.Add(new Timed { target = obj, due = Time.time + delay });
		}

		static void DestroyComponent(Component c)
		{
			if (c is MonoBehaviour b && b.awoken)
			{
				if (b.live) { b.live = false; Call(b, "OnDisable"); }
				Call(b, "OnDestroy");
			}
			c.destroyed = true;
			c.gameObject.components.Remove(c);
		}

		static void DestroyNow(GameObject g)
		{
			if (g.destroyed) return;
			if (g.activeInHierarchy) Disable(g);
			g.destroyed = true;
			foreach (Transform t in g.transform) DestroyNow(t.gameObject);
			foreach (var b in g.components.OfType<MonoBehaviour>()) if (b.awoken) Call(b, "OnDestroy");
			foreach (var c in g.components) c.destroyed = true;
			(g.transform.parent?.children ?? roots).Remove(g.transform);
			all.Remove(g);
		}

		// --- coroutines
		internal static Coroutine StartRoutine(MonoBehaviour b, IEnumerator e, string name)
		{
			var r = new Coroutine { owner = b, name = name };
			if (e == null) return r;
			if (!b.gameObject.activeInHierarchy) { Debug.LogError("Coroutine couldn't be started because the game object '" + b.name + "' is inactive!"); return r; }
			r.stack.Push(e);
			routines.Add(r);
			Resume(r);
			return r;
		}

		static void Resume(Coroutine r)
		{
			if (r.owner.destroyed) { r.done = true; return; }
			try
			{
				while (r.stack.Count > 0)
				{
					var top = r.stack.Peek();
					if (!top.MoveNext()) { r.stack.Pop(); continue; }
					if (top.Current is IEnumerator inner) { r.stack.Push(inner); continue; }
					// A yield of anything but a WaitForSeconds or an IEnumerator, null included,
					// resumes at the next Step whatever the value is; Unity gives some yield
					// values their own timing, running WaitForEndOfFrame later in the same frame
					// and holding on a yielded Coroutine until that coroutine finishes.
					r.wakeAt = top.Current is WaitForSeconds w ? Time.time + w.seconds : Time.time + 1e-6f;
					return;
				}
			}
			catch (Exception e) { Debug.LogError(e.ToString()); }
			r.done = true;
		}

		// --- cloning (Instantiate)
		internal static T Clone<T>(T original, Transform parent, bool deferAwake = false) where T : Object
		{
			GameObject src = original is GameObject g ? g : ((Component)(object)original).gameObject;
			var map = new Dictionary<Object, Object>();
			building++;
			GameObject copy;
			try
			{
				copy = CloneTree(src, map);
				copy.name = src.name + "(Clone)";
				foreach (var pair in map.ToList()) if (pair.Key is Component c) CopyFields(c, (Component)pair.Value, map);
				if (parent != null) copy.transform.SetParent(parent, false);
			}
			finally { building--; }
			if (!deferAwake) Awaken(copy);
			return (T)map[original];
		}

		static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(src.name) { tag = src.tag, layer = src.layer, activeSelf_ = src.activeSelf_ };
			map[src] = copy;
			map[src.transform] = copy.transform;
			foreach (var c in src.components.Skip(1))
			{
				var n = (Component)Activator.CreateInstance(c.GetType());
				copy.Attach(n);
				map[c] = n;
			}
			foreach (Transform t in src.transform) CloneTree(t.gameObject, map).transform.SetParent(copy.transform, false);
			return copy;
		}

		static readonly Type[] engineBases = { typeof(MonoBehaviour), typeof(Behaviour), typeof(Component), typeof(Object) };

		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			if (from is Behaviour fb) ((Behaviour)to).enabled_ = fb.enabled_;
			bool stub = from.GetType().Assembly == typeof(Engine).Assembly;
			for (Type t = from.GetType(); !engineBases.Contains(t); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					bool serialized = stub || f.IsPublic || f.IsDefined(typeof(SerializeField));
					if (!serialized || f.IsDefined(typeof(NonSerializedAttribute)) || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					// A List, a plain class instance or an array of non-Object elements comes back
					// from Remap unchanged, so the clone and the original share it; Unity's
					// Instantiate gives the clone its own copy of such serialized values. Public
					// readonly fields are copied too, which Unity's serializer skips.
					f.SetValue(to, Remap(f.GetValue(from), map));
				}
		}

		static object Remap(object v, Dictionary<Object, Object> map)
		{
			if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
			if (v is Array a && typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
			{
				var copy = (Array)a.Clone();
				for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
				return copy;
			}
			return v;
		}
	}
}
