// Stand-in for the Unity engine: the frame driver (stand-in only), Time, Debug, Application, attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public static float StepTime = 0.02f;
		public static bool quitRequested;
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Behaviour> behaviours = new List<Behaviour>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<Object> pendingDestroy = new List<Object>();
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static double fixedAcc;
		static bool endPhase;

		public static void Reset()
		{
			foreach (var g in objects.ToArray()) if (g.transform.parent == null) DoDestroy(g);
			objects.Clear(); behaviours.Clear(); coroutines.Clear(); pendingDestroy.Clear();
			fixedAcc = 0; quitRequested = false;
			Time.Reset(); Input.Reset(); Resources.Reset(); Physics2D.Reset(); PlayerPrefs.Load();
			Analytics.Analytics.events.Clear();
			Advertisements.Advertisement.ready = false;
			Advertisements.Advertisement.isSupported = true;
			Advertisements.Advertisement.nextResult = Advertisements.ShowResult.Finished;
			Random.rng = new System.Random(0);
		}

		public static void Run(float seconds)
		{
			for (int n = (int)Math.Ceiling(seconds / StepTime - 1e-4); n > 0; n--) Step();
		}

		public static void Step()
		{
			Time.Advance(StepTime);
			Input.Advance();
			for (int pass = 0; pass < 10; pass++)
			{
				bool any = false;
				foreach (var b in behaviours.ToArray())
					if (!b.started && b.live)
					{
						any = b.started = true;
						if (b.Call("Start") is IEnumerator e) ((MonoBehaviour)b).StartCoroutine(e);
					}
				if (!any) break;
			}
			fixedAcc += Time.deltaTime;
			while (fixedAcc >= Time.fixedDeltaTime - 1e-6)
			{
				fixedAcc -= Time.fixedDeltaTime;
				Time.inFixed = true;
				CallAll("FixedUpdate");
				Physics2D.Step(Time.fixedDeltaTime);
				Time.inFixed = false;
			}
			CallAll("Update");
			RunCoroutines(false);
			CallAll("LateUpdate");
			endPhase = true;
			RunCoroutines(true);
			endPhase = false;
			var dead = pendingDestroy.ToArray();
			pendingDestroy.Clear();
			foreach (var o in dead) DoDestroy(o);
			behaviours.RemoveAll(b => b.destroyed);
			coroutines.RemoveAll(c => c.done);
		}

		static void CallAll(string method)
		{
			foreach (var b in behaviours.ToArray())
			{
				var m = Find(b.GetType(), method);
				if (m != null && b.started && b.live) b.Call(m);
			}
		}

		internal static MethodInfo Find(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out var m)) return m;
			for (var t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(x => x.Name == name && x.GetParameters().Length <= 1 && !x.IsGenericMethod).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
			return methods[(type, name)] = m;
		}

		internal static void DoDestroy(Object o)
		{
			if (o.destroyed) return;
			if (o is GameObject g)
			{
				if (g.activeInHierarchy) g.Deactivate();
				Kill(g);
				if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
			}
			else if (o is Component c)
			{
				if (c is Behaviour b && b.awoken)
				{
					if (b._enabled && c.go.activeInHierarchy) b.Call("OnDisable");
					StopCoroutines(b, null);
					b.Call("OnDestroy");
				}
				c.go.components.Remove(c);
				c.destroyed = true;
			}
			else o.destroyed = true;
		}

		static void Kill(GameObject g)
		{
			foreach (var c in g.components.ToArray())
				if (c is Behaviour b && b.awoken) { StopCoroutines(b, null); b.Call("OnDestroy"); }
			foreach (var ch in g.transform.children.ToArray()) Kill(ch.gameObject);
			foreach (var c in g.components) c.destroyed = true;
			g.destroyed = true;
			objects.Remove(g);
		}

		internal static void StopCoroutines(Behaviour owner, IEnumerator routine)
		{
			foreach (var c in coroutines)
				if (c.owner == (object)owner && (routine == null || c.routine == routine)) c.done = true;
		}

		internal static void Advance(Coroutine c)
		{
			bool more;
			try { more = c.routine.MoveNext(); }
			catch (Exception e) { Debug.LogException(e); more = false; }
			if (!more || c.done)
			{
				c.done = true;
				if (c.waiter != null && !c.waiter.done && c.waiter.frame <= Time.frameCount) Advance(c.waiter);
				return;
			}
			var y = c.routine.Current;
			if (y is IEnumerator e2) y = c.owner.StartCoroutine(e2);
			if (y is Coroutine child) child.waiter = c;
			c.wait = y;
			c.atEnd = y is WaitForEndOfFrame;
			c.frame = Time.frameCount + (c.atEnd && !endPhase ? 0 : 1);
			if (y is WaitForSeconds w) c.until = Time.time + w.seconds;
		}

		static void RunCoroutines(bool end)
		{
			foreach (var c in coroutines.ToArray())
			{
				if (c.done || c.atEnd != end || Time.frameCount < c.frame) continue;
				if (c.wait is WaitForSeconds && Time.time + 1e-5f < c.until) continue;
				if (c.wait is Coroutine child && !child.done) continue;
				Advance(c);
			}
		}
	}

	public static class Time
	{
		static double t, real;
		static float dt;
		internal static bool inFixed;
		public static float time { get { return (float)t; } }
		public static float deltaTime { get { return inFixed ? fixedDeltaTime : dt; } }
		public static float unscaledDeltaTime { get; private set; }
		public static float fixedDeltaTime = 0.02f;
		public static float timeScale = 1;
		/// <summary>
		/// Advances by the fixed step each frame, not by the real clock as in Unity.
		/// </summary>
		public static float realtimeSinceStartup { get { return (float)real; } }
		public static int frameCount { get; private set; }
		internal static void Advance(float step)
		{
			unscaledDeltaTime = step;
			dt = step * timeScale;
			t += dt; real += step; frameCount++;
		}
		internal static void Reset() { t = real = 0; dt = 0; frameCount = 0; timeScale = 1; }
	}

	public static class Debug
	{
		/// <summary>
		/// Always true here; in Unity it is false in a non-development player.
		/// </summary>
		public static bool isDebugBuild { get { return true; } }
		public static void Log(object message) { Console.Out.WriteLine(message); }
		public static void LogWarning(object message) { Console.Out.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.Out.WriteLine("Error: " + message); }
		/// <summary>
		/// Prints just the first line of the stack trace.
		/// </summary>
		public static void LogException(Exception e) { Console.Out.WriteLine("Exception: " + e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace?.Split('\n')[0]); }
		/// <summary>
		/// Draws nothing here, where Unity draws the line in the Scene view.
		/// </summary>
		public static void DrawRay(Vector3 start, Vector3 dir) { }
	}

	public enum RuntimePlatform { OSXPlayer, WindowsPlayer, IPhonePlayer, Android, LinuxPlayer, WP8Player }
	public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		static string dataPath = Path.Combine(Path.GetTempPath(), "TankBattleData");
		// Set by the start for the device it runs on (stand-in only).
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
		public static bool isEditor { get { return false; } }
		public static bool isMobilePlatform { get { return platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer || platform == RuntimePlatform.WP8Player; } }
		/// <summary>
		/// A fixed value, not the project's version setting that Unity returns.
		/// </summary>
		public static string version { get { return "1.0"; } }
		public static int targetFrameRate { get; set; }
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
		/// <summary>
		/// Settable and created under the temporary folder here; Unity's is read-only.
		/// </summary>
		public static string persistentDataPath
		{
			get { Directory.CreateDirectory(dataPath); return dataPath; }
			set { dataPath = value; }
		}
		public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
		/// <summary>
		/// Only sets a flag here, where Unity closes the player.
		/// </summary>
		public static void Quit() { Engine.quitRequested = true; }
	}

	public class HideInInspector : Attribute { }
	public class SerializeField : Attribute { }
	public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
	/// <summary>
	/// The bounds are ignored, unlike Unity's, which keeps them as min and max.
	/// </summary>
	public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
}
