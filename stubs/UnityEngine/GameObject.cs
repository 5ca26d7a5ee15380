// Stand-in for Unity's engine (the host): GameObject (components, activation, lookup, messages).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> comps = new();
		internal bool active = true;
		public string tag = "Untagged";
		public int layer;
		public Transform transform { get; }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			Attach(transform = new Transform());
			Engine.Objects.Add(this);
		}

		internal void Attach(Component c)
		{
			c.go = this;
			comps.Add(c);
			Engine.Register(c);
		}

		public bool activeSelf => active;
		public bool activeInHierarchy => active && (transform.parentT is null || transform.parentT.go.activeInHierarchy);

		public void SetActive(bool value)
		{
			if (active == value) return;
			active = value;
			if (!value) Engine.StopInactiveRoutines();
		}

		/// <summary>
		/// The name is compared whole here, so a name containing '/' never matches a hierarchy
		/// path, whereas Unity's GameObject.Find treats '/' as a path separator.
		/// </summary>
		public static GameObject Find(string name) =>
			Engine.Objects.Find(g => g.name == name && g.activeInHierarchy);

		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			return c;
		}
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component GetComponent(Type type) => comps.Find(type.IsInstanceOfType);
		public T GetComponent<T>() where T : Component
		{
			foreach (var c in comps)
				if (c is T t) return t;
			return null;
		}

		public T[] GetComponents<T>() where T : Component
		{
			var list = new List<T>();
			foreach (var c in comps)
				if (c is T t) list.Add(t);
			return list.ToArray();
		}

		// Depth first, self first, active objects only.
		public T GetComponentInChildren<T>() where T : Component
		{
			if (!activeInHierarchy) return null;
			var found = GetComponent<T>();
			for (int i = 0; found is null && i < transform.children.Count; i++)
				found = transform.children[i].go.GetComponentInChildren<T>();
			return found;
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component
		{
			var list = new List<T>();
			Collect(list, includeInactive);
			return list.ToArray();
		}

		void Collect<T>(List<T> list, bool includeInactive) where T : Component
		{
			if (!includeInactive && !activeInHierarchy) return;
			list.AddRange(GetComponents<T>());
			foreach (var child in transform.children) child.go.Collect(list, includeInactive);
		}

		// Calls the method on every behaviour of this object that has it (0 or 1 parameter).
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			// The options argument is ignored in this stub, so a method name no behaviour has is
			// silently skipped, while Unity with RequireReceiver logs an error when nothing
			// receives the message.
			foreach (var c in comps.ToArray())
				if (c is MonoBehaviour b && !b.destroyed) Msg.Find(b.GetType(), methodName)?.Call(b, value);
		}

		public Renderer renderer => GetComponent<Renderer>();
		public Collider collider => GetComponent<Collider>();
		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public AudioSource audio => GetComponent<AudioSource>();
		public Camera camera => GetComponent<Camera>();
		public ParticleSystem particleSystem => GetComponent<ParticleSystem>();
	}
}
