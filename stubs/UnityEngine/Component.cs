// Stand-in for the Unity engine: Component, Behaviour, MonoBehaviour, coroutines and yield instructions.
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject { get { return go; } internal set { go = value; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go.name; } set { go.name = value; } }
		/// <summary>
		/// Any string is accepted as a tag in this stub, unlike Unity, which throws for a tag not
		/// defined in the project.
		/// </summary>
		public string tag { get { return go.tag; } set { go.tag = value; } }
		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public T[] GetComponents<T>() { return go.GetComponents<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive = false) { return go.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return go.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }
	}

	public class Behaviour : Component
	{
		internal bool _enabled = true, awoken, started;
		internal bool live { get { return !destroyed && _enabled && go.activeInHierarchy; } }
		public bool enabled
		{
			get { return _enabled; }
			set
			{
				if (_enabled == value) return;
				_enabled = value;
				if (awoken && go.activeInHierarchy) Call(value ? "OnEnable" : "OnDisable");
			}
		}

		internal void Wake()
		{
			if (!awoken)
			{
				awoken = true;
				Engine.behaviours.Add(this);
				Call("Awake");
				if (destroyed || !go.activeInHierarchy) return;
			}
			if (_enabled) Call("OnEnable");
		}

		internal object Call(string method, object arg = null) { return Call(Engine.Find(GetType(), method), arg); }
		internal object Call(MethodInfo m, object arg = null)
		{
			if (m == null) return null;
			try { return m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { arg }); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
			catch (Exception e) { Debug.LogException(e); }
			return null;
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { routine = routine, owner = this };
			Engine.coroutines.Add(c);
			Engine.Advance(c);
			return c;
		}
		public void StopCoroutine(IEnumerator routine) { Engine.StopCoroutines(this, routine); }
	}

	public sealed class Coroutine
	{
		internal IEnumerator routine;
		internal MonoBehaviour owner;
		internal object wait;
		internal Coroutine waiter;
		internal bool done, atEnd;
		internal int frame;
		internal float until;
	}
	public sealed class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class WaitForEndOfFrame { }
}
