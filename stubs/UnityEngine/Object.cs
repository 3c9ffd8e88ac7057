// Stand-in for the Unity engine: Object (null when destroyed), Instantiate, Destroy, finds.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string _name = "";
		internal bool destroyed;
		public virtual string name { get { return _name; } set { _name = value; } }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		static bool IsNull(Object o) { return (object)o == null || o.destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			if ((object)a == null || (object)b == null) return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return ReferenceEquals(this, o) || o == null && destroyed; }
		public static implicit operator bool(Object o) { return !IsNull(o); }

		public static void Destroy(Object o) { if (!IsNull(o)) Engine.pendingDestroy.Add(o); }

		public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();
		}

		public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, null, null); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Clone(original, position, rotation); }

		static Object Clone(Object original, Vector3? pos, Quaternion? rot)
		{
			var srcGo = original is Component oc ? oc.gameObject : (GameObject)original;
			var map = new Dictionary<Object, Object>();
			var go = CloneTree(srcGo, map);
			go.name = srcGo.name + "(Clone)";
			foreach (var kv in map)
				if (kv.Key is Component src && !(src is Transform))
					CopyFields(src, (Component)kv.Value, map);
			var tr = go.transform;
			if (pos != null) tr.position = pos.Value;
			if (rot != null) tr.rotation = rot.Value;
			if (go.activeInHierarchy) go.Activate();
			return map[original];
		}

		static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
		{
			var go = new GameObject(src.name);
			go._active = src._active;
			go.tag = src.tag;
			go.layer = src.layer;
			map[src] = go;
			var st = src.transform;
			map[st] = go.transform;
			go.transform.localPosition = st.localPosition;
			go.transform.localRotation = st.localRotation;
			go.transform.localScale = st.localScale;
			foreach (var c in src.components)
				if (!(c is Transform))
				{
					var n = (Component)Activator.CreateInstance(c.GetType(), true);
					go.Attach(n);
					map[c] = n;
				}
			foreach (var ch in st.children)
				CloneTree(ch.gameObject, map).transform.SetParent(go.transform, false);
			return go;
		}

		static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
		{
			if (src is Behaviour b) ((Behaviour)dst)._enabled = b._enabled;
			// Copies every instance field declared below Behaviour, private ones included, apart
			// from the kinds skipped below. Unity's Instantiate copies only serialized fields and
			// leaves the rest at their initial values.
			for (var t = src.GetType(); t != typeof(Behaviour) && t != typeof(Component) && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					var ft = f.FieldType;
					// like Unity, collections it does not serialize (Dictionary, Stack...) and delegates keep the clone's own
					if (typeof(Delegate).IsAssignableFrom(ft) || ft.IsGenericType && !ft.IsValueType && ft.GetGenericTypeDefinition() != typeof(List<>)) continue;
					f.SetValue(dst, Remap(f.GetValue(src), map));
				}
		}

		static object Remap(object v, Dictionary<Object, Object> map)
		{
			if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
			if (v is Array a && a.Rank == 1)
			{
				var n = (Array)a.Clone();
				for (int i = 0; i < n.Length; i++) n.SetValue(Remap(n.GetValue(i), map), i);
				return n;
			}
			if (v is IList l && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
			{
				var n = (IList)Activator.CreateInstance(v.GetType());
				foreach (var e in l) n.Add(Remap(e, map));
				return n;
			}
			return v;
		}
	}
}
