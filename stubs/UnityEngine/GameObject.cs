// Stand-in for the Unity engine: GameObject (components, activation, finds, SendMessage).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool _active = true;
		/// <summary>
		/// Any string is taken as a tag, unlike Unity, which throws for an undefined tag.
		/// </summary>
		public string tag = "Untagged";
		public int layer;

		public GameObject(string name)
		{
			this.name = name;
			components.Add(new Transform { gameObject = this });
			Engine.objects.Add(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return _active; } }
		public bool activeInHierarchy { get { return _active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			if (value == _active) return;
			bool was = activeInHierarchy;
			if (!value) { _active = false; if (was) Deactivate(); }
			else { _active = true; if (activeInHierarchy) Activate(); }
		}

		internal void Activate()
		{
			foreach (var c in components.ToArray())
				if (c is Behaviour b && !c.destroyed && activeInHierarchy) b.Wake();
			foreach (var ch in transform.children.ToArray())
				if (ch.gameObject._active && activeInHierarchy) ch.gameObject.Activate();
		}

		internal void Deactivate()
		{
			foreach (var c in components.ToArray())
				if (c is Behaviour b && b.awoken)
				{
					if (b._enabled) b.Call("OnDisable");
					Engine.StopCoroutines(b, null);
				}
			foreach (var ch in transform.children.ToArray())
				if (ch.gameObject._active) ch.gameObject.Deactivate();
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type t)
		{
			var c = (Component)Activator.CreateInstance(t, true);
			Attach(c);
			if (c is Behaviour b && activeInHierarchy) b.Wake();
			return c;
		}

		internal void Attach(Component c)
		{
			c.gameObject = this;
			components.Add(c);
			if (c is Collider2D || c is Rigidbody2D) Physics2D.parts.Add(c);
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type t) { return components.FirstOrDefault(c => t.IsInstanceOfType(c)); }
		public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }
		public T GetComponentInChildren<T>(bool includeInactive = false) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var r = new List<T>();
			Collect(r, includeInactive);
			return r.ToArray();
		}
		void Collect<T>(List<T> r, bool all)
		{
			if (!all && !activeInHierarchy) return;
			r.AddRange(components.OfType<T>());
			foreach (var ch in transform.children) ch.gameObject.Collect(r, all);
		}
		public T GetComponentInParent<T>()
		{
			for (var t = transform; t != null; t = t.parent)
				if (t.gameObject.activeInHierarchy && t.GetComponent<T>() is T c) return c;
			return default(T);
		}

		public void SendMessage(string method, object arg = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool found = false;
			foreach (var c in components.ToArray())
			{
				var mi = Engine.Find(c.GetType(), method);
				if (c is MonoBehaviour m && mi != null) { found = true; m.Call(mi, arg); }
			}
			if (!found && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + method + " has no receiver!");
		}

		public static GameObject Find(string name)
		{
			// Matches the whole name only, so a path such as a parent and child joined by a slash
			// finds nothing, while Unity resolves it.
			return Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}
	}
}
