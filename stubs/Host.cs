// Stand-in for the Unity engine's player loop (not the engine): the frame loop, coroutines, Invoke,
// SendMessage delivery, Instantiate/Destroy, level loading, and the few calls a headless host makes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		public static bool Quit;
		// Set by the start: a script's exception is logged as an error and the game goes on, as in
		// the engine. Off (as Reset leaves it), the exception reaches the caller, so a test fails.
		public static bool LogExceptions;
		public static readonly List<string> Log = new List<string>();
		public static readonly List<string> Labels = new List<string>();
		public static readonly List<Texture> Textures = new List<Texture>();
		// This frame's labels and textures in the order drawn, and its text fields' texts.
		public static readonly List<object> Drawn = new List<object>();
		public static readonly List<string> Fields = new List<string>();
		public static readonly List<string> RPCs = new List<string>();
		// The last address Network.Connect was given (no traffic goes there).
		public static string ConnectedAddress;
		public static int ConnectedPort;
		// The port Network.InitializeServer was given.
		public static int ServerPort;
		// MasterServer.RegisterHost's type name, game name and comment; null when not registered.
		public static string[] Registration;

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Object> doomed = new List<Object>();
		internal static readonly Dictionary<int, string> typed = new Dictionary<int, string>();
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static HashSet<string> pressed = new HashSet<string>(), down = new HashSet<string>();
		internal static int frame;
		internal static double time, fixedTime;
		internal static float dt;
		internal static bool inFixed;
		static string pendingLevel;
		static readonly List<Coroutine> routines = new List<Coroutine>();
		static readonly Dictionary<string, Action> levels = new Dictionary<string, Action>();
		static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();

		public static void Reset()
		{
			foreach (var go in objects.ToArray())
				Kill(go);
			objects.Clear();
			doomed.Clear();
			routines.Clear();
			levels.Clear();
			pendingLevel = null;
			PlayerPrefs.DeleteAll();
			axes.Clear();
			pressed.Clear();
			down.Clear();
			Log.Clear();
			Labels.Clear();
			Textures.Clear();
			Drawn.Clear();
			Fields.Clear();
			RPCs.Clear();
			Network.Disconnect();
			ConnectedAddress = null;
			ConnectedPort = 0;
			ServerPort = 0;
			typed.Clear();
			Registration = null;
			Physics2D.touching.Clear();
			Physics2D.apart.Clear();
			Random.Seed(0);
			Time.timeScale = 1;
			Application.loadedLevelName = "";
			Quit = false;
			LogExceptions = false;
			frame = 0;
			time = fixedTime = 0;
			dt = 0;
		}

		public static void RegisterLevel(string name, Action build) => levels[name] = build;

		// Loads at once: destroys the scene (not the prefabs), runs the builder.
		public static void LoadLevel(string name)
		{
			if (!Known(name))
				return;
			foreach (var go in objects.ToArray())
				if (!go.prefab)
					Kill(go);
			doomed.Clear();
			routines.RemoveAll(c => !Alive(c));
			Physics2D.touching.Clear();
			Application.loadedLevelName = name;
			levels[name]();
		}

		internal static void RequestLevel(string name)
		{
			if (Known(name))
				pendingLevel = name;
		}

		// An unknown level logs an error and changes nothing.
		static bool Known(string name)
		{
			if (!levels.ContainsKey(name))
				Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been registered");
			return levels.ContainsKey(name);
		}

		// The layer collision matrix's setting: colliders on these two layers don't meet (no contact,
		// no blocking, no trigger callbacks); queries with a layer mask still see them.
		public static void IgnoreLayerCollision(int layer1, int layer2)
		{
			Physics2D.apart.Add((layer1, layer2));
			Physics2D.apart.Add((layer2, layer1));
		}

		public static void SetAxis(string name, float value) => axes[name] = value;
		public static void Press(string button) => pressed.Add(button);
		// The n-th text field drawn (from 0) gets text as its text the next time it is drawn.
		public static void Type(int n, string text) => typed[n] = text;

		// Takes go (and its children) out of the scene: not updated, not found, only cloned.
		public static GameObject Prefab(GameObject go)
		{
			foreach (var g in All(go))
				g.prefab = true;
			routines.RemoveAll(c => !Alive(c));
			return go;
		}

		public static void Run(float seconds)
		{
			for (int i = 0, n = (int)Math.Round(seconds * 60); i < n; i++)
				Frame();
		}

		// One frame of 1/60 s.
		public static void Frame()
		{
			frame++;
			dt = Time.timeScale / 60f;
			time += dt;
			down = pressed;
			pressed = new HashSet<string>();
			Labels.Clear();
			Textures.Clear();
			Drawn.Clear();
			Fields.Clear();
			GUI.color = Color.white;
			foreach (var b in Scripts())
				if (!b.started && b.enabled && b.addedFrame < frame && Live(b))
				{
					b.started = true;
					if (Call(b, "Start") is IEnumerator e)
						b.StartCoroutine(e);
				}
			while (fixedTime + Time.fixedDeltaTime <= time + 1e-7)
			{
				fixedTime += Time.fixedDeltaTime;
				inFixed = true;
				try { Each("FixedUpdate"); }
				finally { inFixed = false; }
				Physics2D.Step(Time.fixedDeltaTime);
			}
			Each("Update");
			Resume();
			Each("LateUpdate");
			Each("OnGUI");
			foreach (var c in routines.ToArray())
				if (Alive(c) && c.kind == 3)
					Step(c);
			foreach (var o in doomed.ToArray())
				if (o is GameObject g)
					Kill(g);
				else if (o is Component c && !(c is Transform))
				{
					c.dead = true;
					c.gameObject.components.Remove(c);
				}
			doomed.Clear();
			routines.RemoveAll(c => !Alive(c));
			if (pendingLevel != null)
			{
				var l = pendingLevel;
				pendingLevel = null;
				LoadLevel(l);
			}
		}

		// ---- objects ----

		internal static void Attach(GameObject go, Component c)
		{
			c.gameObject = go;
			go.components.Add(c);
			if (c is MonoBehaviour b)
				b.addedFrame = frame;
		}

		internal static void Awake(MonoBehaviour b)
		{
			if (!b.awoken && b.gameObject.activeInHierarchy)
			{
				b.awoken = true;
				Call(b, "Awake");
			}
		}

		internal static bool InScene(GameObject g) => !g.dead && !g.prefab && g.activeInHierarchy;
		static bool Live(Component c) => !c.Dead && InScene(c.gameObject);

		static void Kill(GameObject go)
		{
			go.transform.up?.children.Remove(go.transform);
			foreach (var g in All(go))
			{
				g.dead = true;
				objects.Remove(g);
			}
		}

		// go and all its descendants.
		internal static List<GameObject> All(GameObject go)
		{
			var l = new List<GameObject> { go };
			for (int i = 0; i < l.Count; i++)
				foreach (var c in l[i].transform.children)
					l.Add(c.gameObject);
			return l;
		}

		// go and its active descendants.
		internal static List<GameObject> Tree(GameObject go) => All(go).FindAll(g => g.activeInHierarchy);

		internal static List<MonoBehaviour> Scripts(GameObject root = null)
		{
			var l = new List<MonoBehaviour>();
			foreach (var go in root == null ? objects : All(root))
				if (root != null || InScene(go))
					foreach (var c in go.components)
						if (c is MonoBehaviour b)
							l.Add(b);
			return l;
		}

		// Unity fills a script's serialized (public) string and array fields with "" and empty arrays.
		internal static void SerializedDefaults(Component c)
		{
			for (var t = c.GetType(); !Engine(t); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
					if (Kept(f) && f.GetValue(c) == null)
						if (f.FieldType == typeof(string))
							f.SetValue(c, "");
						else if (f.FieldType.IsArray)
							f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
		}

		static bool Kept(FieldInfo f) => !f.IsDefined(typeof(NonSerializedAttribute), false);
		static bool Engine(Type t) => t.Namespace != null && t.Namespace.StartsWith("UnityEngine");

		internal static Object Clone(Object original, Vector3 position, Quaternion rotation)
		{
			var src = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			var root = CloneTree(src, null, map);
			foreach (var kv in map)
				if (kv.Key is Component c && !(c is Transform))
					for (var t = c.GetType(); t != typeof(Component); t = t.BaseType)
						foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
							if (Kept(f) && (f.IsPublic || Engine(t)))
								f.SetValue(kv.Value, Copy(f.GetValue(c), map));
			root.name = src.name + "(Clone)";
			root.transform.position = position;
			root.transform.localEulerAngles = new Vector3(0, 0, (float)(2 * Math.Atan2(rotation.z, rotation.w) * 180 / Math.PI));
			foreach (var b in Scripts(root))
				Awake(b);
			return map[original];
		}

		static GameObject CloneTree(GameObject s, Transform parent, Dictionary<Object, Object> map)
		{
			var d = new GameObject(s.name) { tag = s.tag, layer = s.layer, activeSelfValue = s.activeSelfValue };
			map[s] = d;
			map[s.transform] = d.transform;
			d.transform.localPosition = s.transform.localPosition;
			d.transform.localScale = s.transform.localScale;
			d.transform.localEulerAngles = s.transform.localEulerAngles;
			d.transform.up = parent;
			parent?.children.Add(d.transform);
			foreach (var c in s.components)
				if (!(c is Transform))
				{
					var n = (Component)Activator.CreateInstance(c.GetType(), true);
					Attach(d, n);
					map[c] = n;
				}
			foreach (var ch in s.transform.children)
				CloneTree(ch.gameObject, d.transform, map);
			return d;
		}

		// References into the original's hierarchy point at the clone's parts; arrays and
		// collections are copied, materials are the clone's own.
		static object Copy(object v, Dictionary<Object, Object> map)
		{
			if (v is Object o)
				return map.TryGetValue(o, out var m) ? m : v is Material mat ? new Material(mat) : v;
			if (v is Array a)
			{
				var r = (Array)a.Clone();
				if (r.Rank == 1)
					for (int i = 0; i < r.Length; i++)
						if (r.GetValue(i) is Object e && map.TryGetValue(e, out var me))
							r.SetValue(me, i);
				return r;
			}
			if (v is ICollection)
				return Activator.CreateInstance(v.GetType(), v);
			return v;
		}

		// ---- calls and messages ----

		static MethodInfo[] Methods(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out var r))
				return r;
			var l = new List<MethodInfo>();
			for (var t = type; t != null && !Engine(t); t = t.BaseType)
				foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name)
						l.Add(m);
			return methods[(type, name)] = l.ToArray();
		}

		static object Invoke(object target, MethodInfo m, object[] args)
		{
			try { return m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null); }
			catch (Exception x) when (LogExceptions) { LogException(x); return null; }
		}

		static void LogException(Exception x) => Debug.LogError(x.GetType().Name + ": " + x.Message);

		static object Call(Component c, string name)
		{
			var m = Methods(c.GetType(), name).FirstOrDefault(x => x.GetParameters().Length == 0);
			return m == null ? null : Invoke(c, m, null);
		}

		static void Each(string name)
		{
			foreach (var b in Scripts())
				if (b.started && b.enabled && Live(b))
					Call(b, name);
		}

		// Calls name on every component of go (0 or 1 parameter); IEnumerator results run as
		// coroutines. False when nothing received it.
		internal static bool Deliver(GameObject go, string name, object[] value)
		{
			if (go.Dead || !go.activeInHierarchy)
				return false;
			bool any = false;
			foreach (var c in go.components.ToArray())
			{
				var m = Methods(c.GetType(), name).Where(x => x.GetParameters().Length <= 1)
					.OrderBy(x => x.GetParameters().Length == (value == null ? 0 : 1) ? 0 : 1).FirstOrDefault();
				if (m == null)
					continue;
				any = true;
				if (value == null && m.GetParameters().Length == 1)
					Debug.LogError("Failed to call function " + name + " of class " + c.GetType().Name + ": it requires 1 parameter and got none");
				else
					Result(c, Invoke(c, m, m.GetParameters().Length == 0 ? null : value));
			}
			return any;
		}

		// NetworkView.RPC with an All mode: the methods of that name taking all the arguments.
		internal static void RunRPC(GameObject go, string name, object[] args)
		{
			bool any = false;
			foreach (var c in go.components.ToArray())
				foreach (var m in Methods(c.GetType(), name).Where(x => x.GetParameters().Length == args.Length).Take(1))
				{
					any = true;
					Result(c, Invoke(c, m, args));
				}
			if (!any)
				Debug.LogError("RPC call failed because the function '" + name + "' does not exist");
		}

		static void Result(Component c, object r)
		{
			if (r is IEnumerator e && c is MonoBehaviour b)
				b.StartCoroutine(e);
		}

		// ---- coroutines ----

		internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator e, bool invoke)
		{
			if (!invoke && !owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { e = e, owner = owner, invoke = invoke };
			routines.Add(c);
			Step(c);
			return c;
		}

		internal static IEnumerator InvokeLater(MonoBehaviour b, string name, float delay)
		{
			yield return new WaitForSeconds(delay);
			Call(b, name);
		}

		static bool Alive(Coroutine c) => !c.done && !c.owner.Dead && !c.owner.gameObject.prefab;

		// Unity stops an object's coroutines when it is deactivated.
		internal static void StopInactive()
		{
			foreach (var c in routines)
				if (!c.invoke && !c.owner.gameObject.activeInHierarchy)
					c.done = true;
		}

		static void Step(Coroutine c)
		{
			bool more;
			try { more = c.e.MoveNext(); }
			catch (Exception x) { c.done = true; if (!LogExceptions) throw; LogException(x); return; }
			if (!more)
			{
				c.done = true;
				return;
			}
			var y = c.e.Current;
			c.kind = 0;
			c.frame = frame + 1;
			if (y is WaitForSeconds w)
			{
				c.kind = 1;
				c.until = time + w.seconds;
			}
			else if (y is WaitForEndOfFrame)
				c.kind = 3;
			else if (y is Coroutine other)
			{
				c.kind = 2;
				c.wait = other;
			}
		}

		static void Resume()
		{
			foreach (var c in routines.ToArray())
			{
				if (!Alive(c))
					continue;
				bool ready = c.kind == 0 && c.frame <= frame || c.kind == 1 && time >= c.until - 1e-7 || c.kind == 2 && c.wait.done;
				if (ready)
					Step(c);
			}
		}
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal IEnumerator e;
		internal MonoBehaviour owner;
		internal bool done, invoke;
		internal int kind, frame;
		internal double until;
		internal Coroutine wait;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	// Resumes after the frame's OnGUI.
	public sealed class WaitForEndOfFrame : YieldInstruction { }
}
