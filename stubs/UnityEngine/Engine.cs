// Stand-in for Unity's engine (the host): the frame loop, Start/Update/OnGUI, coroutines, Invoke, triggers, Destroy, level loading, Time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		static readonly Dictionary<string, Action> levels = new();
		public static List<GameObject> Objects { get; } = new();
		internal static List<MonoBehaviour> unstarted = new(), waiting = new();
		internal static readonly List<MonoBehaviour> updaters = new(), guis = new(), triggerers = new();
		internal static readonly List<Collider> colliders = new();
		internal static readonly List<Camera> cameras = new();
		internal static readonly List<Coroutine> routines = new();
		internal static readonly List<Timer> invokes = new();
		internal static readonly List<(Object obj, double time)> doomed = new();
		internal static string pendingLevel;
		static HashSet<(Collider, Collider)> pairs = new(), overlaps = new();
		static readonly HashSet<GameObject> tested = new();

		internal sealed class Timer
		{
			internal MonoBehaviour owner;
			internal string name;
			internal double due;
			internal float rate;
			internal bool dead;
		}

		public static void RegisterLevel(string name, Action builder) => levels[name] = builder;

		public static void Frame(float seconds)
		{
			Time.Advance(seconds);

			// 1. Start, once, for enabled behaviours of active objects (others wait).
			for (int i = 0; i < unstarted.Count; i++)
			{
				var b = unstarted[i];
				if (b.destroyed) continue;
				if (!b.enabled || !b.go.activeInHierarchy) { waiting.Add(b); continue; }
				b.started = true;
				if (Msg.Find(b.GetType(), "Start")?.Call(b) is IEnumerator e) StartRoutine(b, e, "Start");
			}
			(unstarted, waiting) = (waiting, unstarted);
			waiting.Clear();

			// 2. Update.
			Each(updaters, "Update");

			// 3. Coroutines due, then invokes due.
			for (int i = 0, n = routines.Count; i < n; i++)
			{
				var c = routines[i];
				if (c.done) continue;
				if (c.owner.destroyed) c.done = true;
				else if (c.Due) c.Step();
			}
			routines.RemoveAll(c => c.done);
			for (int i = 0, n = invokes.Count; i < n; i++)
			{
				var t = invokes[i];
				if (t.dead || t.owner.destroyed) { t.dead = true; continue; }
				if (Time.now < t.due) continue;
				if (t.rate < 0) t.dead = true; else t.due += t.rate;
				var m = Msg.Find(t.owner.GetType(), t.name);
				if (m is null) Debug.LogError("Trying to Invoke method: " + t.owner.GetType().Name + "." + t.name + " couldn't be called.");
				else m.Call(t.owner);
			}
			invokes.RemoveAll(t => t.dead);

			// 4. Triggers, 5. OnGUI.
			Triggers();
			Each(guis, "OnGUI");

			// 6. Destroy whose time has come.
			bool killed = false;
			for (int i = 0; i < doomed.Count; i++)
				if (doomed[i].time <= Time.now) { killed |= Kill(doomed[i].obj); doomed.RemoveAt(i--); }
			if (killed) Compact();

			// 7. Level load.
			if (pendingLevel != null)
			{
				var name = pendingLevel;
				pendingLevel = null;
				// Clear marks everything destroyed without calling OnDisable or OnDestroy, which
				// Unity calls when a scene is unloaded.
				Clear();
				Application.loadedLevelName = name;
				levels[name]();
			}
			Input.keys.Clear();
			GUI.pressed.Clear();
		}

		public static void Reset()
		{
			Clear();
			Time.Reset();
			Input.SetTouches();
			Input.keys.Clear();
			GUI.pressed.Clear();
			pendingLevel = null;
			Application.loadedLevelName = "";
		}

		static void Each(List<MonoBehaviour> list, string message)
		{
			for (int i = 0, n = list.Count; i < n; i++)
			{
				var b = list[i];
				if (b.started && b.enabled && !b.destroyed && b.go.activeInHierarchy) Msg.Find(b.GetType(), message).Call(b);
			}
		}

		internal static void Register(Component c)
		{
			if (c is MonoBehaviour b)
			{
				var t = b.GetType();
				unstarted.Add(b);
				if (Msg.Find(t, "Update") != null) updaters.Add(b);
				if (Msg.Find(t, "OnGUI") != null) guis.Add(b);
				if (Msg.Find(t, "OnTriggerEnter") != null) triggerers.Add(b);
			}
			else if (c is Collider col) colliders.Add(col);
			else if (c is Camera cam) cameras.Add(cam);
		}

		internal static Coroutine StartRoutine(MonoBehaviour b, IEnumerator e, string name)
		{
			if (!b.go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + b.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { owner = b, name = name, e = e };
			routines.Add(c);
			c.Step();
			return c;
		}

		internal static void StopInactiveRoutines()
		{
			foreach (var c in routines)
				if (!c.owner.go.activeInHierarchy) c.done = true;
		}

		// Each object whose behaviours have OnTriggerEnter: its collider against every other enabled
		// collider of an active object, as axis-aligned boxes; the message once when an overlap begins.
		static void Triggers()
		{
			// Unlike Unity, neither a Rigidbody nor a trigger flag is needed, only each object's
			// first Collider is tested, and OnTriggerStay and OnTriggerExit are never sent.
			tested.Clear();
			overlaps.Clear();
			for (int i = 0; i < triggerers.Count; i++)
			{
				var go = triggerers[i].go;
				if (triggerers[i].destroyed || !tested.Add(go) || !go.activeInHierarchy) continue;
				var me = go.GetComponent<Collider>();
				if (me is null || !me.enabled) continue;
				Vector3 p = me.transform.position, h = me.size * 0.5f;
				for (int j = 0; j < colliders.Count; j++)
				{
					var c = colliders[j];
					if (!c.enabled || c.destroyed || ReferenceEquals(c.go, go) || !c.go.activeInHierarchy) continue;
					Vector3 q = c.transform.position, k = c.size * 0.5f;
					if (Math.Abs(p.x - q.x) >= h.x + k.x || Math.Abs(p.y - q.y) >= h.y + k.y || Math.Abs(p.z - q.z) >= h.z + k.z) continue;
					overlaps.Add((me, c));
					if (pairs.Contains((me, c))) continue;
					foreach (var b in go.comps.ToArray())
						if (b is MonoBehaviour mb && !mb.destroyed) Msg.Find(mb.GetType(), "OnTriggerEnter")?.Call(mb, c);
				}
			}
			(pairs, overlaps) = (overlaps, pairs);
		}

		static bool Kill(Object o)
		{
			if (o is null || o.destroyed || o is Transform) return false;
			if (o is GameObject g)
			{
				g.transform.parentT?.children.Remove(g.transform);
				KillTree(g);
			}
			else if (o is Component c)
			{
				// The component is only flagged and removed; no OnDestroy is called, unlike in
				// Unity.
				c.destroyed = true;
				c.go.comps.Remove(c);
			}
			else o.destroyed = true;
			return true;
		}

		static void KillTree(GameObject g)
		{
			g.destroyed = true;
			foreach (var c in g.comps) c.destroyed = true;
			foreach (var child in g.transform.children) KillTree(child.go);
		}

		static bool Dead(Object o) => o.destroyed;

		static void Compact()
		{
			Objects.RemoveAll(Dead);
			unstarted.RemoveAll(Dead);
			updaters.RemoveAll(Dead);
			guis.RemoveAll(Dead);
			triggerers.RemoveAll(Dead);
			colliders.RemoveAll(Dead);
			cameras.RemoveAll(Dead);
		}

		static void Clear()
		{
			foreach (var g in Objects)
			{
				g.destroyed = true;
				foreach (var c in g.comps) c.destroyed = true;
			}
			Objects.Clear();
			unstarted.Clear();
			updaters.Clear();
			guis.Clear();
			triggerers.Clear();
			colliders.Clear();
			cameras.Clear();
			routines.Clear();
			invokes.Clear();
			doomed.Clear();
			pairs.Clear();
		}
	}

	// A method found by name (public or not, on the type or a base) with 0 or 1 parameter, cached per type.
	internal sealed class Msg
	{
		static readonly Dictionary<(Type, string), Msg> cache = new();
		MethodInfo method;
		bool hasArg;

		internal static Msg Find(Type type, string name)
		{
			if (cache.TryGetValue((type, name), out var msg)) return msg;
			for (var t = type; t != null && msg == null; t = t.BaseType)
				foreach (var m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (m.Name == name && m.GetParameters().Length <= 1)
					{
						msg = new Msg { method = m, hasArg = m.GetParameters().Length == 1 };
						break;
					}
			return cache[(type, name)] = msg;
		}

		// An exception in a script is logged and the frame goes on, as in Unity.
		internal object Call(object target, object arg = null)
		{
			try { return method.Invoke(target, hasArg ? new[] { arg } : null); }
			catch (TargetInvocationException e) { Debug.LogError(e.InnerException); return null; }
		}
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal string name;
		internal IEnumerator e;
		internal bool done;
		int frame;
		double until;
		Coroutine child;

		internal bool Due => frame < Time.frameCount && Time.now >= until && (child is null || child.done);

		internal void Step()
		{
			bool more;
			try { more = e.MoveNext(); }
			catch (Exception x) { Debug.LogError(x); more = false; }
			if (done) return;
			if (!more) { done = true; return; }
			frame = Time.frameCount;
			var y = e.Current;
			until = y is WaitForSeconds w ? Time.now + w.seconds : 0;
			child = y as Coroutine ?? (y is IEnumerator sub ? Engine.StartRoutine(owner, sub, null) : null);
		}
	}

	public static class Time
	{
		internal static double now, real;
		static float scale = 1f;
		public static float deltaTime { get; private set; }
		public static float time => (float)now;
		public static float realtimeSinceStartup => (float)real;
		public static int frameCount { get; private set; }
		public static float timeScale { get => scale; set => scale = Mathf.Clamp(value, 0f, 100f); }

		internal static void Advance(float seconds)
		{
			deltaTime = seconds * scale;
			now += deltaTime;
			real += seconds;
			frameCount++;
		}

		internal static void Reset()
		{
			now = real = 0;
			scale = 1f;
			deltaTime = 0f;
			frameCount = 0;
		}
	}

	public static class Application
	{
		public static string loadedLevelName { get; internal set; } = "";
		/// <summary>
		/// Fixed at false, where Unity gives true inside its editor.
		/// </summary>
		public static bool isEditor => false;
		public static void LoadLevel(string name) => Engine.pendingLevel = name;
		/// <summary>
		/// Only prints the address, where Unity opens it in a browser or app.
		/// </summary>
		public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);
	}

	public static class Physics
	{
		// Enabled colliders of active objects whose box meets the sphere.
		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			var hits = new List<Collider>();
			foreach (var c in Engine.colliders)
			{
				if (!c.enabled || c.destroyed || !c.go.activeInHierarchy) continue;
				Vector3 p = c.transform.position, h = c.size * 0.5f;
				var closest = new Vector3(Mathf.Clamp(position.x, p.x - h.x, p.x + h.x),
					Mathf.Clamp(position.y, p.y - h.y, p.y + h.y), Mathf.Clamp(position.z, p.z - h.z, p.z + h.z));
				if ((closest - position).sqrMagnitude <= radius * radius) hits.Add(c);
			}
			return hits.ToArray();
		}
	}
}
