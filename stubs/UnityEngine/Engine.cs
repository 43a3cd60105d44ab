// A stand-in of the Unity engine: the scene, the frame loop, box triggers, mouse events, level loads and
// the engine's static classes, by the plain rules of ../shared/DESIGN.md.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	// What the host drives the engine with: the build's levels, the builder, the scene and the frames.
	public static class Engine
	{
		public static string[] levels = { };
		public static Action<string> build;
		public static readonly List<GameObject> roots = new List<GameObject>();
		public static readonly List<string> sounds = new List<string>();
		public static readonly List<string> controls = new List<string>();
		internal static readonly List<GameObject> doomed = new List<GameObject>();
		internal static readonly List<(MonoBehaviour owner, IEnumerator routine)> coroutines = new List<(MonoBehaviour, IEnumerator)>();
		internal static string pendingLevel;
		static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
		static Collider2D hovered, pressed;
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		// Keeps an object out of the scene until Instantiate clones it.
		public static void Prefab(GameObject prefab) => roots.Remove(prefab);

		// Starts anew on a level, with nothing left of an earlier run.
		public static void Start(string level)
		{
			roots.Clear();
			coroutines.Clear();
			doomed.Clear();
			pendingLevel = null;
			touching.Clear();
			sounds.Clear();
			hovered = pressed = null;
			Application.quit = false;
			Input.Reset();
			Load(level);
		}

		static void Load(string level)
		{
			foreach (GameObject root in roots.Where(r => !r.kept).ToList())
				Remove(root);
			Application.loadedLevel = Array.IndexOf(levels, level);
			build(level);
		}

		// The active objects of the scene, children after their parent.
		internal static List<GameObject> All()
		{
			List<GameObject> all = new List<GameObject>();
			foreach (GameObject root in roots)
				Collect(root, all);
			return all;
		}

		static void Collect(GameObject g, List<GameObject> all)
		{
			if (!g.activeSelf)
				return;
			all.Add(g);
			foreach (Transform child in g.transform.children)
				Collect(child.gameObject, all);
		}

		static List<MonoBehaviour> Behaviours() => All().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

		public static void Frame()
		{
			List<MonoBehaviour> behaviours = Behaviours();
			foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.started && b.enabled))
			{
				behaviour.started = true;
				Send(behaviour, "Start");
			}
			List<MonoBehaviour> live = behaviours.Where(b => b.started).ToList();
			foreach (MonoBehaviour behaviour in live)
				Send(behaviour, "FixedUpdate");
			Physics();
			Mouse();
			foreach (MonoBehaviour behaviour in live)
				Send(behaviour, "Update");
			foreach ((MonoBehaviour owner, IEnumerator routine) in coroutines.ToList())
				if (!owner || !Step(routine))
					coroutines.Remove((owner, routine));
			controls.Clear();
			foreach (MonoBehaviour behaviour in live)
				Send(behaviour, "OnGUI");
			foreach (GameObject g in doomed.Where(g => !g.destroyed).ToList())
				Remove(g);
			doomed.Clear();
			if (pendingLevel != null)
			{
				string level = pendingLevel;
				pendingLevel = null;
				Load(level);
			}
			Input.EndFrame();
		}

		static void Remove(GameObject g)
		{
			if (g.transform.parent is null)
				roots.Remove(g);
			else
				g.transform.parent.children.Remove(g.transform);
			Kill(g);
		}

		static void Kill(GameObject g)
		{
			g.destroyed = true;
			foreach (Transform child in g.transform.children)
				Kill(child.gameObject);
		}

		static bool Step(IEnumerator routine)
		{
			try { return routine.MoveNext(); }
			catch (Exception e) { Console.Error.WriteLine(e); return false; }
		}

		// Calls a message by name, as Unity does; what it throws is logged and the frame goes on.
		static void Send(Component target, string message, params object[] args)
		{
			if (!methods.TryGetValue((target.GetType(), message), out MethodInfo method))
				methods[(target.GetType(), message)] = method =
					target.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method is null || target.Dead || !target.gameObject.activeInHierarchy || target is MonoBehaviour { enabled: false })
				return;
			try { method.Invoke(target, args); }
			catch (TargetInvocationException e) { Console.Error.WriteLine(target.GetType().Name + "." + message + ": " + e.InnerException); }
		}

		static void SendAll(GameObject g, string message, params object[] args)
		{
			foreach (MonoBehaviour behaviour in g.components.OfType<MonoBehaviour>().ToList())
				Send(behaviour, message, args);
		}

		static void Physics()
		{
			List<GameObject> all = All();
			foreach (Rigidbody2D body in all.Select(g => g.GetComponent<Rigidbody2D>()).Where(b => b is not null))
				body.transform.position += new Vector3(body.velocity.x, body.velocity.y) * Time.deltaTime;

			List<Collider2D> colliders = all.Select(g => g.GetComponent<Collider2D>()).Where(c => c is not null).ToList();
			HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
			List<(Collider2D, Collider2D)> begun = new List<(Collider2D, Collider2D)>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
				{
					(Collider2D a, Collider2D b) = (colliders[i], colliders[j]);
					if (!a.Overlaps(b))
						continue;
					now.Add((a, b));
					now.Add((b, a));
					if (!touching.Contains((a, b)))
						begun.Add((a, b));
				}
			touching = now;
			// Only OnTriggerEnter2D is sent here, for any two overlapping colliders. Unity sends
			// it only when a trigger is involved, and it also sends OnTriggerStay2D and
			// OnTriggerExit2D.
			foreach ((Collider2D a, Collider2D b) in begun)
			{
				SendAll(a.gameObject, "OnTriggerEnter2D", b);
				SendAll(b.gameObject, "OnTriggerEnter2D", a);
			}
		}

		static void Mouse()
		{
			Camera camera = Camera.main;
			if (!camera)
				return;
			Vector3 point = camera.ScreenToWorldPoint(Input.mousePosition);
			Collider2D over = All().Select(g => g.GetComponent<Collider2D>()).FirstOrDefault(c => c is not null && c.Contains(point));
			if (over != hovered)
			{
				if (hovered)
					SendAll(hovered.gameObject, "OnMouseExit");
				if (over)
					SendAll(over.gameObject, "OnMouseEnter");
				hovered = over;
			}
			if (Input.buttonDown && over)
				SendAll((pressed = over).gameObject, "OnMouseDown");
			if (Input.buttonUp && pressed)
				SendAll(pressed.gameObject, "OnMouseUp");
		}
	}

	public static class Time
	{
		/// <summary>
		/// Fixed at 0.02 seconds in this stub; in Unity, deltaTime is the measured time of the last
		/// frame.
		/// </summary>
		public const float deltaTime = 0.02f;
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 1280 by 720 here, while Unity reports the real window size.
		/// </summary>
		public const int width = 1280;
		public const int height = 720;
		public static bool showCursor = true;
	}

	public static class Application
	{
		public static int loadedLevel;
		public static string loadedLevelName => Engine.levels[loadedLevel];
		// Set by Quit; the host stops on it.
		public static bool quit;

		public static void Quit() => quit = true;
		public static void LoadLevel(string name) => Engine.pendingLevel = name;
		public static void LoadLevel(int index) => LoadLevel(Engine.levels[index]);
	}

	public static class Debug
	{
		public static void Log(object message) => Console.Error.WriteLine(message);
	}
}
