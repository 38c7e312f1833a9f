// A stand-in for the Unity engine, not the engine: the members that the scripts in src/ call, a plain
// frame loop, and the hooks the start needs (the keys, clicked button and typed text of a frame, a
// player joining, the builder of a level). One process is one peer; nothing goes over a wire.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public static List<GameObject> scene = new ();
		public static Action<int> build;
		static HashSet<(Rigidbody2D, Rigidbody2D)> touching = new ();

		// Start once for each new behaviour, Update on all, a physics step, OnGUI, then the level
		// that LoadLevel asked for.
		public static void Frame ()
		{
			Time.time += Time.deltaTime;
			bool connecting = Network.peerType == NetworkPeerType.Connecting;
			foreach (var b in Behaviours ().Where (b => !b.started)) {
				b.started = true;
				b.Call ("Start", null);
			}
			// Disabled behaviours get Update here and OnGUI below as well, unlike Unity, which
			// calls neither while enabled is false.
			foreach (var b in Behaviours ())
				b.Call ("Update", null);
			Step ();
			GUI.drawn.Clear ();
			GUI.fields = 0;
			foreach (var b in Behaviours ())
				b.Call ("OnGUI", null);
			GUI.clicked = null;
			GUI.typed.Clear ();
			if (connecting && Network.peerType == NetworkPeerType.Connecting)
				Network.peerType = NetworkPeerType.Client;
			int level = Application.level;
			if (level >= 0) {
				Application.level = -1;
				scene.Clear ();
				GUI.drawn.Clear ();
				build (level);
			}
		}

		static List<MonoBehaviour> Behaviours () => scene.ToList ().SelectMany (o => o.components.OfType<MonoBehaviour> ()).ToList ();

		internal static List<Rigidbody2D> Bodies () => scene.SelectMany (o => o.components.OfType<Rigidbody2D> ()).ToList ();

		static void Step ()
		{
			var bodies = Bodies ();
			foreach (var b in bodies.Where (b => !b.isKinematic)) {
				b.velocity.y -= 9.81f * Time.deltaTime;
				b.transform.position += b.velocity * Time.deltaTime;
				foreach (var k in bodies.Where (k => k.isKinematic && b.Meets (k, 0))) {
					b.transform.position.y = k.transform.position.y + k.half.y + b.half.y;
					b.velocity = Vector3.zero;
				}
			}
			var now = new HashSet<(Rigidbody2D, Rigidbody2D)> ();
			foreach (var a in bodies)
				foreach (var b in bodies)
					if (a != b && a.Meets (b, 0.001f) && now.Add ((a, b)) && !touching.Contains ((a, b)))
						a.gameObject.Send ("OnCollisionEnter2D", new Collision2D { rigidbody = b });
			touching = now;
		}
	}

	public class Object
	{
		public string name;

		public static Object Instantiate (GameObject original, Vector3 position, Quaternion rotation)
		{
			var copy = new GameObject (original.name + "(Clone)") { tag = original.tag };
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			copy.transform.localScale = original.transform.localScale;
			foreach (var c in original.components.Skip (1)) {
				var clone = (Component)c.MemberwiseClone ();
				clone.gameObject = copy;
				if (clone is MonoBehaviour b)
					b.started = false;
				copy.components.Add (clone);
			}
			return copy;
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public Transform transform;
		public GameObject gameObject => this;
		internal List<Component> components = new List<Component> ();

		public GameObject (string name)
		{
			this.name = name;
			transform = AddComponent<Transform> ();
			Engine.scene.Add (this);
		}

		public T AddComponent<T> () where T : Component, new()
		{
			var c = new T { gameObject = this };
			components.Add (c);
			return c;
		}

		public T GetComponent<T> () => components.OfType<T> ().FirstOrDefault ();

		public void SendMessage (string name, object arg = null) => Require (name, Send (name, arg));

		public void SendMessageUpwards (string name, object arg)
		{
			bool found = false;
			for (var t = transform; t != null; t = t.parent)
				found |= t.gameObject.Send (name, arg);
			Require (name, found);
		}

		// Calls the method of that name, whatever its access, on each behaviour; false where none
		// has it.
		public bool Send (string name, params object[] args)
		{
			bool found = false;
			foreach (var b in components.OfType<MonoBehaviour> ().ToList ())
				found |= b.Call (name, args);
			return found;
		}

		static void Require (string name, bool found)
		{
			if (!found)
				Debug.Log ("SendMessage " + name + " has no receiver!");
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public Rigidbody2D rigidbody2D => GetComponent<Rigidbody2D> ();
		public NetworkView networkView => GetComponent<NetworkView> ();
		public Renderer renderer => GetComponent<Renderer> ();
		public GUITexture guiTexture => GetComponent<GUITexture> ();
		public GUIText guiText => GetComponent<GUIText> ();
		public AudioSource audio => GetComponent<AudioSource> ();

		public T GetComponent<T> () => gameObject.GetComponent<T> ();
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		internal bool Call (string name, object[] args)
		{
			var m = GetType ().GetMethod (name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			m?.Invoke (this, m.GetParameters ().Length == 0 ? null : args);
			return m != null;
		}
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Quaternion rotation;
		public Vector3 localScale = new Vector3 (1, 1, 1);
		public Transform parent;
	}

	// Unit mass; its box is position ± |localScale|/2.
	public class Rigidbody2D : Component
	{
		public bool isKinematic;
		internal Vector3 velocity;

		public void AddForce (Vector2 force) => velocity += force * Time.deltaTime;

		internal Vector3 half => new Vector3 (Math.Abs (transform.localScale.x), Math.Abs (transform.localScale.y), 0) * 0.5f;

		internal bool Meets (Rigidbody2D other, float slack)
		{
			Vector3 d = transform.position - other.transform.position, h = half + other.half;
			return Math.Abs (d.x) < h.x + slack && Math.Abs (d.y) < h.y + slack;
		}
	}

	public class Collision2D
	{
		public Rigidbody2D rigidbody;
	}

	public struct RaycastHit2D
	{
		public Rigidbody2D rigidbody;
	}

	public static class Physics2D
	{
		// Every body whose box the segment meets, nearest first.
		public static RaycastHit2D[] RaycastAll (Vector2 origin, Vector2 direction, float distance)
		{
			var hits = new List<(float, Rigidbody2D)> ();
			// The box of any Rigidbody2D counts, with or without a collider, unlike Unity, whose
			// raycasts hit colliders only.
			foreach (var b in Engine.Bodies ()) {
				float near = 0, far = distance;
				Vector3 lo = b.transform.position - b.half, hi = b.transform.position + b.half;
				Clip (origin.x, direction.x, lo.x, hi.x, ref near, ref far);
				Clip (origin.y, direction.y, lo.y, hi.y, ref near, ref far);
				if (near <= far)
					hits.Add ((near, b));
			}
			return hits.OrderBy (h => h.Item1).Select (h => new RaycastHit2D { rigidbody = h.Item2 }).ToArray ();
		}

		// Where d is 0, a and b are infinite: no limit inside the slab, a miss outside.
		static void Clip (float o, float d, float lo, float hi, ref float near, ref float far)
		{
			float a = (lo - o) / d, b = (hi - o) / d;
			near = Math.Max (near, Math.Min (a, b));
			far = Math.Min (far, Math.Max (a, b));
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
	}

	public class SpriteRenderer : Renderer
	{
		public Color color = new Color (1, 1, 1, 1);
	}

	public class GUITexture : Behaviour
	{
		public Rect pixelInset;
	}

	public class GUIText : Behaviour
	{
		public Material material = new ();
	}

	public class Material
	{
		public Color color;
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;

		/// <summary>
		/// Prints the clip's name, where Unity plays the sound.
		/// </summary>
		public void Play () => Console.WriteLine ("[sound] " + clip?.name);
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero => new Vector3 ();

		public static float Distance (Vector3 a, Vector3 b)
		{
			var d = a - b;
			return MathF.Sqrt (d.x * d.x + d.y * d.y + d.z * d.z);
		}

		public static Vector3 Lerp (Vector3 a, Vector3 b, float t) => a + (b - a) * Math.Clamp (t, 0, 1);

		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);

		public static Vector3 operator - (Vector3 a, Vector3 b) => new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);

		public static Vector3 operator * (Vector3 a, float f) => new Vector3 (a.x * f, a.y * f, a.z * f);

		public override string ToString () => $"({x:F2}, {y:F2}, {z:F2})";
	}

	public struct Vector2
	{
		public float x, y;

		public Vector2 (float x, float y) { this.x = x; this.y = y; }

		public static Vector2 up => new Vector2 (0, 1);
		public static Vector2 right => new Vector2 (1, 0);

		public static Vector2 operator - (Vector2 v) => new Vector2 (-v.x, -v.y);

		public static Vector2 operator * (Vector2 v, float f) => new Vector2 (v.x * f, v.y * f);

		public static implicit operator Vector3 (Vector2 v) => new Vector3 (v.x, v.y, 0);

		public static implicit operator Vector2 (Vector3 v) => new Vector2 (v.x, v.y);
	}

	public struct Quaternion { }

	public struct Ray2D
	{
		/// <summary>
		/// Both arguments are dropped, unlike Unity's Ray2D, which keeps its origin and direction.
		/// </summary>
		public Ray2D (Vector2 origin, Vector2 direction) { }
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color (float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

		public static Color red => new Color (1, 0, 0, 1);

		public override string ToString () => $"RGBA({r}, {g}, {b}, {a})";
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect (float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }

		public override string ToString () => $"({x}, {y}, {width}, {height})";
	}

	public enum KeyCode { W, A, S, D, UpArrow, DownArrow, Return, KeypadEnter }

	// The keys of a frame count as both down and held.
	public static class Input
	{
		public static HashSet<KeyCode> keys = new ();

		public static bool GetKey (KeyCode key) => keys.Contains (key);

		public static bool GetKeyDown (KeyCode key) => keys.Contains (key);
	}

	public static class Time
	{
		public static float time;
		/// <summary>
		/// Fixed at 0.02 for every frame, where Unity measures each frame's length.
		/// </summary>
		public static float deltaTime = 0.02f;
	}

	public static class Debug
	{
		public static void Log (object message) => Console.WriteLine (message);
	}

	public static class Application
	{
		public static bool quit;
		internal static int level = -1;

		public static void LoadLevel (int index) => level = index;

		/// <summary>
		/// Only sets the flag that the start's loop checks, where a built Unity player closes.
		/// </summary>
		public static void Quit () => quit = true;
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Values are kept only in this process's memory, unlike Unity, which keeps PlayerPrefs
		/// between runs.
		/// </summary>
		static Dictionary<string, string> values = new ();

		public static string GetString (string key) => values.GetValueOrDefault (key, "");

		public static void SetString (string key, string value) => values[key] = value;
	}

	// What a frame's OnGUI drew, in order; a clicked label and the text typed into a field (by its
	// place in that order) count for one frame.
	public static class GUI
	{
		public static List<string> drawn = new ();
		public static string clicked;
		public static Dictionary<int, string> typed = new ();
		internal static int fields;

		public static string TextField (Rect position, string text, int maxLength)
		{
			typed.TryGetValue (fields, out var t);
			text = t ?? text;
			drawn.Add ($"[field {fields++}: {text}]");
			return text;
		}

		public static void Label (Rect position, string text) => drawn.Add (text);

		public static bool Button (Rect position, string text)
		{
			drawn.Add ($"[{text}]");
			return text == clicked;
		}
	}

	public enum NetworkPeerType { Disconnected, Server, Client, Connecting }

	public struct NetworkPlayer { }

	public struct NetworkMessageInfo { }

	public static class Network
	{
		public static NetworkPeerType peerType;
		public static NetworkPlayer[] connections = { };
		public static bool isServer => peerType == NetworkPeerType.Server;
		public static bool isClient => peerType == NetworkPeerType.Client;

		public static void InitializeServer (int maxConnections, int port, bool useNat)
		{
			// No port is opened or listened on, unlike Unity's server.
			peerType = NetworkPeerType.Server;
			Console.WriteLine ($"[network] serving on port {port}, {maxConnections} connections");
		}

		public static void Connect (string ip, int port)
		{
			// Nothing is contacted here. A frame that starts and ends in Connecting makes this
			// peer a Client, where Unity waits for the server's answer.
			peerType = NetworkPeerType.Connecting;
			Console.WriteLine ($"[network] connecting to {ip}:{port}");
		}

		public static void Disconnect (int timeout) => peerType = NetworkPeerType.Disconnected;

		// A player joins; on a server every object gets OnPlayerConnected.
		public static void Join ()
		{
			connections = connections.Append (new NetworkPlayer ()).ToArray ();
			if (isServer)
				foreach (var o in Engine.scene.ToList ())
					o.Send ("OnPlayerConnected", connections[^1]);
		}
	}

	public enum RPCMode { Others, All }

	public class NetworkView : Behaviour
	{
		public void RPC (string name, RPCMode mode, params object[] args)
		{
			if (mode == RPCMode.All)
				gameObject.Send (name, args);
			else
				Console.WriteLine ($"[sent to others] {gameObject.name}.{name}({string.Join (", ", args)})");
		}
	}

	// A stream that writes into value, or reads from it.
	public class BitStream
	{
		public bool isWriting;
		public Vector3 value;

		public void Serialize (ref Vector3 v)
		{
			if (isWriting)
				value = v;
			else
				v = value;
		}
	}

	public class RPCAttribute : Attribute { }

	public class ExecuteInEditModeAttribute : Attribute { }
}
