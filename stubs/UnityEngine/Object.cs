// Stand-in for Unity's engine (the host): Object (null rule, Instantiate, Destroy), Component, Behaviour, MonoBehaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Object
	{
		static int lastId;
		[NonSerialized] internal bool destroyed;
		[NonSerialized] readonly int id = ++lastId;
		[NonSerialized] string objectName;

		public virtual string name { get => objectName; set => objectName = value; }
		public override string ToString() => name + " (" + GetType().FullName + ")";
		public override bool Equals(object o) => ReferenceEquals(this, o);
		public override int GetHashCode() => id;

		// Unity's null rule: a destroyed object equals null and is false.
		public static implicit operator bool(Object o) => o is not null && !o.destroyed;
		public static bool operator ==(Object a, Object b) =>
			b is null ? !a : a is null ? !b : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);

		public static Object Instantiate(Object original) => Clone(original, null, default);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Clone(original, position, rotation);
		public static void Destroy(Object obj, float t = 0f) => Engine.doomed.Add((obj, Time.now + t));

		public static Object FindObjectOfType(Type type)
		{
			foreach (var g in Engine.Objects)
				if (g.activeInHierarchy && g.GetComponent(type) is Component c) return c;
			return null;
		}

		// Copies the hierarchy: new components of the same types, their serialized fields copied,
		// references into the copied hierarchy pointed at the copies.
		static Object Clone(Object original, Vector3? position, Quaternion rotation)
		{
			var src = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			var root = CopyTree(src.transform, null, map);
			root.name = src.name + "(Clone)";
			root.transform.localPosition = position ?? src.transform.position;
			root.transform.localRotation = position.HasValue ? rotation : src.transform.rotation;
			foreach (var pair in map)
				if (pair.Key is Component c && c is not Transform)
					foreach (var f in Fields(c.GetType())) f.SetValue(pair.Value, CopyValue(f.GetValue(c), map));
			return map[original];
		}

		static GameObject CopyTree(Transform t, Transform parent, Dictionary<Object, Object> map)
		{
			var s = t.gameObject;
			var g = new GameObject(s.name) { tag = s.tag, layer = s.layer, active = s.active };
			var n = g.transform;
			map[s] = g;
			map[t] = n;
			n.localPosition = t.localPosition;
			n.localRotation = t.localRotation;
			n.localScale = t.localScale;
			if (parent is not null) { n.parentT = parent; parent.children.Add(n); }
			foreach (var c in s.comps)
				if (c is not Transform) g.Attach((Component)(map[c] = (Component)Activator.CreateInstance(c.GetType(), true)));
			foreach (var child in t.children) CopyTree(child, n, map);
			return g;
		}

		static readonly Dictionary<Type, List<FieldInfo>> fieldCache = new();

		// Game scripts: public fields; engine stand-ins: every field; never [NonSerialized].
		static List<FieldInfo> Fields(Type type)
		{
			if (fieldCache.TryGetValue(type, out var list)) return list;
			list = new List<FieldInfo>();
			// Private fields marked [SerializeField] and fields of plain classes marked
			// [Serializable] are not copied, so the clone keeps what its constructor gave them;
			// Unity copies both when it instantiates.
			for (var t = type; t != typeof(Object); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (!f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly && Serializable(f.FieldType)
						&& (t.Assembly == typeof(Object).Assembly || f.IsPublic))
						list.Add(f);
			return fieldCache[type] = list;
		}

		static bool Serializable(Type t) =>
			t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
			|| (t.IsArray && t.GetArrayRank() == 1 && Serializable(t.GetElementType()))
			|| (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) && Serializable(t.GetGenericArguments()[0]));

		static object CopyValue(object v, Dictionary<Object, Object> map)
		{
			switch (v)
			{
				case Object o:
					return map.TryGetValue(o, out var copy) ? copy : o;
				case Array a:
					var r = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
					for (int i = 0; i < a.Length; i++) r.SetValue(CopyValue(a.GetValue(i), map), i);
					return r;
				case IList l:
					var nl = (IList)Activator.CreateInstance(v.GetType());
					foreach (var e in l) nl.Add(CopyValue(e, map));
					return nl;
				default:
					return v;
			}
		}
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject go;
		public GameObject gameObject => go;
		public Transform transform => go.transform;
		public string tag { get => go.tag; set => go.tag = value; }
		public override string name { get => go.name; set => go.name = value; }

		public T GetComponent<T>() where T : Component => go.GetComponent<T>();
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component => go.GetComponentsInChildren<T>(includeInactive);

		public Renderer renderer => go.renderer;
		public Rigidbody rigidbody => go.rigidbody;
		public AudioSource audio => go.audio;
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// A plain field in this stub, so setting it runs no OnEnable or OnDisable, unlike Unity,
		/// where enabled is a property that triggers those callbacks.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool started;

		public Coroutine StartCoroutine(string methodName) =>
			Engine.StartRoutine(this, (IEnumerator)Msg.Find(GetType(), methodName).Call(this), methodName);

		public void StopCoroutine(string methodName)
		{
			foreach (var c in Engine.routines)
				if (c.owner == this && c.name == methodName) c.done = true;
		}

		public void StopAllCoroutines()
		{
			foreach (var c in Engine.routines)
				if (c.owner == this) c.done = true;
		}

		public void Invoke(string methodName, float time) =>
			Engine.invokes.Add(new Engine.Timer { owner = this, name = methodName, due = Time.now + time, rate = -1 });
		public void InvokeRepeating(string methodName, float time, float repeatRate) =>
			Engine.invokes.Add(new Engine.Timer { owner = this, name = methodName, due = Time.now + time, rate = repeatRate });

		public void CancelInvoke() => CancelInvoke(null);
		public void CancelInvoke(string methodName)
		{
			foreach (var t in Engine.invokes)
				if (t.owner == this && (methodName == null || t.name == methodName)) t.dead = true;
		}
	}
}
