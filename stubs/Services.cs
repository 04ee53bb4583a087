// Stand-in for the Unity engine's services and plain components (not the engine): Time, Screen,
// Application, PlayerPrefs, Input, Debug, the local-only Network, Camera, renderers, text, audio,
// animation and immediate-mode GUI. Nothing is drawn or played: they keep what was set.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		public static float timeScale { get; set; } = 1;
		public static float fixedDeltaTime { get; } = 0.02f;
		// The frame's scaled length; the fixed step inside FixedUpdate.
		public static float deltaTime => Host.inFixed ? fixedDeltaTime : Host.dt;
	}

	public static class Screen
	{
		public static int width => 1280;
		public static int height => 720;
	}

	public static class Application
	{
		public static string loadedLevelName { get; internal set; } = "";
		// At the end of the frame.
		public static void LoadLevel(string name) => Host.RequestLevel(name);
		public static void Quit() => Host.Quit = true;
	}

	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
		public static int GetInt(string key) => prefs.TryGetValue(key, out var v) && v is int i ? i : 0;
		public static float GetFloat(string key) => prefs.TryGetValue(key, out var v) && v is float f ? f : 0f;
		public static string GetString(string key) => prefs.TryGetValue(key, out var v) && v is string s ? s : "";
		public static void SetInt(string key, int value) => prefs[key] = value;
		public static void SetFloat(string key, float value) => prefs[key] = value;
		public static void SetString(string key, string value) => prefs[key] = value;
		public static void DeleteAll() => prefs.Clear();
	}

	public static class Input
	{
		public static float GetAxis(string axisName) => Host.axes.TryGetValue(axisName, out var v) ? v : 0;
		// Down only in the frame after Host.Press.
		public static bool GetButtonDown(string buttonName) => Host.down.Contains(buttonName);
	}

	public static class Debug
	{
		public static void LogError(object message) => Host.Log.Add(message + "");
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }

	// ---- network (local only) ----

	public enum RPCMode { Others, OthersBuffered, AllBuffered }

	[AttributeUsage(AttributeTargets.Method)]
	public sealed class RPC : Attribute { }

	public static class Network
	{
		public static bool isServer { get; private set; }
		public static bool isClient { get; private set; }
		public static void InitializeServer(int connections, int listenPort, bool useNat)
		{
			isServer = true;
			Host.ServerPort = listenPort;
		}

		// No traffic: records the address and tells the scene OnConnectedToServer.
		public static void Connect(string IP, int remotePort)
		{
			isClient = true;
			Host.ConnectedAddress = IP;
			Host.ConnectedPort = remotePort;
			foreach (var go in Host.objects.ToArray())
				if (Host.InScene(go))
					Host.Deliver(go, "OnConnectedToServer", null);
		}

		public static void Disconnect() => isServer = isClient = false;
		public static bool HavePublicAddress() => false;
		public static Object Instantiate(Object prefab, Vector3 position, Quaternion rotation, int group) => Object.Instantiate(prefab, position, rotation);
	}

	public class NetworkView : Behaviour
	{
		// All modes run the method here at once; Others modes reach no peer and go to Host.RPCs.
		public void RPC(string name, RPCMode mode, params object[] args)
		{
			if (mode == RPCMode.AllBuffered)
				Host.RunRPC(gameObject, name, args);
			else
				Host.RPCs.Add(name);
		}
	}

	public static class MasterServer
	{
		public static void RegisterHost(string gameTypeName, string gameName, string comment) => Host.Registration = new[] { gameTypeName, gameName, comment };
		public static void UnregisterHost() => Host.Registration = null;
	}

	// ---- camera and renderers ----

	public class Camera : Behaviour
	{
		public float orthographicSize = 5;
		// The enabled camera tagged "MainCamera".
		public static Camera main
		{
			get
			{
				foreach (var go in Host.objects)
					if (go.tag == "MainCamera" && Host.InScene(go))
						foreach (var c in go.components)
							if (c is Camera cam && cam.enabled)
								return cam;
				return null;
			}
		}
	}

	public class Renderer : Component
	{
		Material mat;
		public bool enabled { get; set; } = true;
		public Material material => mat ?? (mat = new Material());

		// Enabled and inside the main camera's view (orthographicSize high, screen aspect wide).
		public bool isVisible
		{
			get
			{
				var cam = Camera.main;
				if (!enabled || cam == null || !gameObject.activeInHierarchy)
					return false;
				var d = transform.position - cam.transform.position;
				float h = cam.orthographicSize;
				return Math.Abs(d.y) <= h && Math.Abs(d.x) <= h * Screen.width / Screen.height;
			}
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Color color = Color.white;
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Material() { }
		public Material(Material source) { color = source.color; }
	}

	public class Texture : Object { }

	public class TextMesh : Component
	{
		public string text = "";
		public float characterSize = 1;
	}

	// ---- audio and animation ----

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool isPlaying;
		// Every clip it was asked to play, in order (Play's clip or PlayOneShot's).
		public List<AudioClip> played = new List<AudioClip>();
		public void Play() { isPlaying = true; played.Add(clip); }
		public void PlayOneShot(AudioClip clip) => played.Add(clip);
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		public void SetBool(string name, bool value) => parameters[name] = value;
		public void SetInteger(string name, int value) => parameters[name] = value;
		public bool GetBool(string name) => parameters.TryGetValue(name, out var v) && v is bool b && b;
		public int GetInteger(string name) => parameters.TryGetValue(name, out var v) && v is int i ? i : 0;
	}

	public class Animation : Behaviour
	{
		public AnimationState this[string name] => new AnimationState();
		public void CrossFade(string animation, float fadeLength) { }
	}

	public sealed class AnimationState
	{
		public float speed { set { } }
	}

	// ---- immediate-mode GUI: keeps this frame's labels, textures and text fields in Host ----

	public enum ScaleMode { StretchToFill, ScaleAndCrop }

	public class GUISkin : Object { }

	public class GUIStyleState
	{
		public Color textColor = Color.white;
	}

	public class GUIStyle
	{
		public int fontSize;
		public GUIStyleState normal = new GUIStyleState();
		public GUIStyle() { }
		public GUIStyle(GUIStyle other)
		{
			fontSize = other.fontSize;
			normal.textColor = other.normal.textColor;
		}
		// A named style of the skin; the stand-in has one plain style.
		public static implicit operator GUIStyle(string name) => new GUIStyle();
	}

	public static class GUI
	{
		public static GUISkin skin;
		public static Color color = Color.white;
		public static int depth;
		public static void Label(Rect position, string text, GUIStyle style)
		{
			Host.Labels.Add(text);
			Host.Drawn.Add(text);
		}
		public static void DrawTexture(Rect position, Texture image)
		{
			Host.Textures.Add(image);
			Host.Drawn.Add(image);
		}
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend, float imageAspect) => DrawTexture(position, image);
		// The field's text, or what the host typed into it.
		public static string TextField(Rect position, string text)
		{
			if (Host.typed.Remove(Host.Fields.Count, out var t))
				text = t;
			Host.Fields.Add(text);
			return text;
		}
	}
}
