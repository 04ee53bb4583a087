// Stand-in for the Unity engine's object model (not the engine): Object, Component, Behaviour,
// MonoBehaviour, GameObject and Transform, as plain C# kept in memory for the headless host.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		string _name;
		internal bool dead;
		internal virtual bool Dead => dead;

		public string name
		{
			get { return this is Component c ? c.gameObject.name : _name; }
			set { if (this is Component c) c.gameObject.name = value; else _name = value; }
		}

		// A destroyed object counts as null, as in Unity.
		public static implicit operator bool(Object o) => (object)o != null && !o.Dead;
		public static bool operator ==(Object a, Object b)
		{
			bool na = !a, nb = !b;
			return na || nb ? na && nb : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => base.Equals(o);
		public override int GetHashCode() => base.GetHashCode();

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Host.Clone(original, position, rotation);
		// Deferred to the end of the frame.
		public static void Destroy(Object obj) { if (obj) Host.doomed.Add(obj); }
		public static void DestroyObject(Object obj) => Destroy(obj);
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		internal override bool Dead => dead || gameObject == null || gameObject.dead;
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public Component GetComponent(string type) => gameObject.GetComponent(type);
		public void SendMessage(string methodName) => gameObject.SendMessage(methodName);
		public void SendMessage(string methodName, object value) => gameObject.SendMessage(methodName, value);
		public void SendMessage(string methodName, SendMessageOptions options) => gameObject.SendMessage(methodName, options);
	}

	public class Behaviour : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool started, awoken;
		[NonSerialized] internal int addedFrame;

		public Coroutine StartCoroutine(IEnumerator routine) => Host.StartRoutine(this, routine, false);
		public Coroutine StartCoroutine_Auto(IEnumerator routine) => StartCoroutine(routine);
		public void Invoke(string methodName, float time) => Host.StartRoutine(this, Host.InvokeLater(this, methodName, time), true);
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool prefab, activeSelfValue = true;
		public string tag = "Untagged";
		public int layer;

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			Host.Attach(this, transform);
			Host.objects.Add(this);
		}

		public Transform transform { get; }
		public GameObject gameObject => this;
		public bool activeSelf => activeSelfValue;
		internal bool activeInHierarchy => activeSelfValue && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public bool active { set { SetActive(value); } }

		public void SetActive(bool value)
		{
			activeSelfValue = value;
			if (value)
				foreach (var b in Host.Scripts(this))
					Host.Awake(b);
			else
				Host.StopInactive();
		}

		public T AddComponent<T>() where T : Component
		{
			var c = (T)Activator.CreateInstance(typeof(T), true);
			Host.SerializedDefaults(c);
			Host.Attach(this, c);
			if (c is MonoBehaviour b)
				Host.Awake(b);
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (var c in components)
				if (c is T t)
					return t;
			return default(T);
		}
		public Component GetComponent(Type type) => components.Find(type.IsInstanceOfType);
		public Component GetComponent(string type) => components.Find(c => c.GetType().Name == type);

		public void SendMessage(string methodName) => Send(methodName, null, SendMessageOptions.RequireReceiver);
		public void SendMessage(string methodName, object value) => Send(methodName, new[] { value }, SendMessageOptions.RequireReceiver);
		public void SendMessage(string methodName, SendMessageOptions options) => Send(methodName, null, options);
		public void BroadcastMessage(string methodName) => Broadcast(methodName, null, SendMessageOptions.RequireReceiver);
		public void BroadcastMessage(string methodName, object value) => Broadcast(methodName, new[] { value }, SendMessageOptions.RequireReceiver);
		public void BroadcastMessage(string methodName, object value, SendMessageOptions options) => Broadcast(methodName, new[] { value }, options);

		void Send(string name, object[] value, SendMessageOptions options)
		{
			if (!Host.Deliver(this, name, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + name + " has no receiver!");
		}

		void Broadcast(string name, object[] value, SendMessageOptions options)
		{
			bool any = false;
			foreach (var go in Host.Tree(this))
				any |= Host.Deliver(go, name, value);
			if (!any && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("BroadcastMessage " + name + " has no receiver!");
		}

		/// <summary>
		/// Compares the whole name, so a name holding "/" is matched as written, unlike Unity,
		/// which treats it as a path down the hierarchy.
		/// </summary>
		public static GameObject Find(string name) => Host.objects.Find(g => g.name == name && Host.InScene(g));
		/// <summary>
		/// A tag that matches no object gives null here, even one that was never defined, unlike
		/// Unity, which throws for an undefined tag.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) => Host.objects.Find(g => g.tag == tag && Host.InScene(g));
	}

	public sealed class Transform : Component
	{
		internal Transform up;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 angles;

		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = Vector3.one;
		internal Vector3 lossyScale => up == null ? localScale : Mul(up.lossyScale, localScale);

		// World position: the parent's position plus the parent's scale times the local position
		// (rotation is not applied to positions).
		public Vector3 position
		{
			get { return up == null ? localPosition : up.position + Mul(up.lossyScale, localPosition); }
			set
			{
				if (up == null)
				{
					localPosition = value;
					return;
				}
				Vector3 d = value - up.position, s = up.lossyScale;
				localPosition = new Vector3(s.x == 0 ? 0 : d.x / s.x, s.y == 0 ? 0 : d.y / s.y, s.z == 0 ? 0 : d.z / s.z);
			}
		}

		public Vector3 localEulerAngles { get { return Norm(angles); } set { angles = value; } }
		public Vector3 eulerAngles
		{
			// Adds the parent's angles to its own axis by axis, which agrees with Unity only for
			// turns about a single axis; Unity combines the rotations as quaternions.
			get { return Norm(up == null ? angles : up.eulerAngles + angles); }
			set { angles = up == null ? value : value - up.eulerAngles; }
		}
		public Quaternion localRotation => Quaternion.Euler(angles.x, angles.y, angles.z);

		// The x axis turned by eulerAngles (z, then x, then y, as Unity applies them).
		public Vector3 right
		{
			get
			{
				var e = eulerAngles * (float)(Math.PI / 180);
				double cz = Math.Cos(e.z), sz = Math.Sin(e.z), cx = Math.Cos(e.x), sx = Math.Sin(e.x), cy = Math.Cos(e.y), sy = Math.Sin(e.y);
				return new Vector3((float)(cz * cy + sz * sx * sy), (float)(sz * cx), (float)(-cz * sy + sz * sx * cy));
			}
		}

		// Setting the parent keeps the world position.
		public Transform parent
		{
			get { return up; }
			set
			{
				var p = position;
				up?.children.Remove(this);
				up = value;
				value?.children.Add(this);
				position = p;
			}
		}

		public void DetachChildren()
		{
			foreach (var c in children.ToArray())
				c.parent = null;
		}

		static Vector3 Mul(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
		static float Norm(float a) => (a % 360 + 360) % 360;
		static Vector3 Norm(Vector3 v) => new Vector3(Norm(v.x), Norm(v.y), Norm(v.z));
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
}
