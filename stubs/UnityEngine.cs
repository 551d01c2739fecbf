// A stand-in for the Unity engine, which can't be had here: only the members that src/ calls, and
// the engine's part that its scripts rest on (a frame step with Start, Update, OnTriggerEnter and
// scene loads, held keys, box colliders). The host, example/Program.cs, builds the scenes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed, kept;

		static bool Alive(Object o)
		{
			return (object)o != null && !o.destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			return Alive(a) || Alive(b) ? (object)a == (object)b : true;
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object o)
		{
			return Alive(o);
		}

		public override bool Equals(object other)
		{
			return base.Equals(other);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public static void Destroy(Object obj)
		{
			// The object is flagged at once, so it tests as null immediately. Unity instead defers
			// the actual destruction until after the current Update loop.
			obj.destroyed = true;
			if (obj is GameObject go)
			{
				foreach (Component c in go.components)
				{
					c.destroyed = true;
				}
			}
		}

		public static void DontDestroyOnLoad(Object target)
		{
			// Only this object is flagged, and Load checks the flag on GameObjects. A component
			// passed here therefore does not keep its GameObject, unlike Unity, which keeps the
			// whole object.
			target.kept = true;
		}
	}

	public class GameObject : Object
	{
		public string name, tag = "Untagged";
		public int layer;
		public Transform transform;
		internal List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public T GetComponent<T>()
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public Component GetComponent(string type)
		{
			return components.FirstOrDefault(c => c.GetType().Name == type);
		}

		/// <summary>The earliest made live object with the tag.</summary>
		public static GameObject FindGameObjectWithTag(string tag)
		{
			// Unity throws for a tag that is not defined; this stub only compares strings and
			// gives null.
			return Engine.objects.FirstOrDefault(o => !o.destroyed && o.tag == tag);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}

		public Component GetComponent(string type)
		{
			return gameObject.GetComponent(type);
		}
	}

	public class MonoBehaviour : Component
	{
		internal bool started;

		public static void print(object message)
		{
			Console.WriteLine(message);
		}
	}

	public class Transform : Component
	{
		public Vector3 position, localScale = new Vector3(1, 1, 1);
	}

	public class Collider : Component
	{
		public bool isTrigger;
	}

	public class Renderer : Component
	{
		public Material material = new Material();
	}

	public class Material
	{
		public Color color;
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator -(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public override string ToString()
		{
			return string.Format("({0:F2}, {1:F2}, {2:F2})", x, y, z);
		}
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a = 1)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color green = new Color(0, 1, 0), red = new Color(1, 0, 0);
	}

	public static class Mathf
	{
		public static float Abs(float f)
		{
			return Math.Abs(f);
		}

		public static int Clamp(int value, int min, int max)
		{
			return Math.Clamp(value, min, max);
		}
	}

	public enum KeyCode { A, D, O, P, S, W, Space }

	public static class Input
	{
		internal static HashSet<KeyCode> held = new HashSet<KeyCode>(), before = new HashSet<KeyCode>();

		public static bool GetKey(KeyCode key)
		{
			return held.Contains(key);
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return held.Contains(key) && !before.Contains(key);
		}
	}

	public static class Physics
	{
		/// <summary>True when the segment crosses the box of a live collider on a layer in the mask.</summary>
		public static bool Linecast(Vector3 start, Vector3 end, int layerMask)
		{
			return Engine.Colliders().Any(c => (layerMask & (1 << c.gameObject.layer)) != 0 && Crosses(start, end, c.transform));
		}

		static bool Crosses(Vector3 start, Vector3 end, Transform box)
		{
			float[] s = { start.x, start.y, start.z }, d = { end.x - start.x, end.y - start.y, end.z - start.z };
			float[] c = { box.position.x, box.position.y, box.position.z }, h = { box.localScale.x / 2, box.localScale.y / 2, box.localScale.z / 2 };
			float t0 = 0, t1 = 1;
			for (int i = 0; i < 3; i++)
			{
				float lo = c[i] - h[i] - s[i], hi = c[i] + h[i] - s[i];
				if (d[i] == 0)
				{
					if (lo > 0 || hi < 0)
					{
						return false;
					}
				}
				else
				{
					float ta = lo / d[i], tb = hi / d[i];
					t0 = Math.Max(t0, Math.Min(ta, tb));
					t1 = Math.Min(t1, Math.Max(ta, tb));
				}
			}
			return t0 <= t1;
		}

		internal static bool Overlap(Transform a, Transform b)
		{
			Vector3 d = a.position - b.position, s = a.localScale + b.localScale;
			return Math.Abs(d.x) < s.x / 2 && Math.Abs(d.y) < s.y / 2 && Math.Abs(d.z) < s.z / 2;
		}
	}

	/// <summary>The engine's own part, driven by the host.</summary>
	public static class Engine
	{
		public static List<GameObject> objects = new List<GameObject>();
		internal static string pendingScene;
		static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		public static void RegisterScene(string name, Action build)
		{
			scenes[name] = build;
		}

		/// <summary>Destroys every object not passed to DontDestroyOnLoad, then builds the scene.</summary>
		public static void Load(string name)
		{
			foreach (GameObject o in objects.Where(o => !o.kept))
			{
				Object.Destroy(o);
			}
			objects.RemoveAll(o => o.destroyed);
			scenes[name]();
		}

		internal static IEnumerable<Collider> Colliders()
		{
			return objects.Where(o => !o.destroyed).Select(o => o.GetComponent<Collider>()).Where(c => c != null);
		}

		/// <summary>One frame with these keys held.</summary>
		public static void Step(IEnumerable<KeyCode> held)
		{
			Input.before = Input.held;
			Input.held = new HashSet<KeyCode>(held);
			List<MonoBehaviour> scripts = objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
			foreach (MonoBehaviour s in scripts.Where(s => !s.started))
			{
				s.started = true;
				Call(s, "Start");
			}
			foreach (MonoBehaviour s in scripts)
			{
				Call(s, "Update");
			}
			List<Collider> colliders = Colliders().ToList();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < colliders.Count; i++)
			{
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider a = colliders[i], b = colliders[j];
					// Unity sends trigger messages only when at least one of the pair has a
					// Rigidbody. This stub needs just one trigger collider and a new overlap.
					if ((a.isTrigger || b.isTrigger) && Physics.Overlap(a.transform, b.transform) && now.Add((a, b)) && !touching.Contains((a, b)))
					{
						Trigger(a, b);
						Trigger(b, a);
					}
				}
			}
			touching = now;
			if (pendingScene != null)
			{
				string name = pendingScene;
				pendingScene = null;
				Load(name);
			}
			objects.RemoveAll(o => o.destroyed);
		}

		static void Trigger(Collider own, Collider other)
		{
			foreach (MonoBehaviour s in own.gameObject.components.OfType<MonoBehaviour>())
			{
				Call(s, "OnTriggerEnter", other);
			}
		}

		static void Call(MonoBehaviour script, string method, params object[] args)
		{
			MethodInfo m = script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (script.destroyed || m == null)
			{
				return;
			}
			try
			{
				m.Invoke(script, args);
			}
			catch (TargetInvocationException e)
			{
				Console.WriteLine(e.InnerException.GetType().Name + ": " + e.InnerException.Message);
			}
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		/// <summary>Takes effect at the end of the frame.</summary>
		public static void LoadScene(string name)
		{
			Engine.pendingScene = name;
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text;
	}
}
