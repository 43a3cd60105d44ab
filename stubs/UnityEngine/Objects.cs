// A stand-in of the Unity engine: objects, components, behaviours and transforms, by the plain rules of
// ../shared/DESIGN.md. Nothing is drawn; the host reads the scene to show it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;
		internal virtual bool Dead => destroyed;

		// As in Unity, a destroyed object compares equal to null and is false.
		static bool Alive(Object o) => o is not null && !o.Dead;
		public static implicit operator bool(Object o) => Alive(o);
		public static bool operator ==(Object a, Object b) => Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true;
		public static bool operator !=(Object a, Object b) => !(a == b);

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject clone = ((GameObject)original).Clone(null);
			clone.name += "(Clone)";
			Engine.roots.Add(clone);
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			return clone;
		}

		// Takes effect at the end of the frame.
		public static void Destroy(Object obj) => Engine.doomed.Add((GameObject)obj);

		public static void DontDestroyOnLoad(Object obj) => ((GameObject)obj).kept = true;
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool kept;
		public string tag = "Untagged";
		public bool activeSelf { get; private set; } = true;
		public Transform transform { get; private set; }

		// A new object stands in the scene as a root; Engine.Prefab takes it out.
		public GameObject(string name, params Type[] components) : this(name)
		{
			Add(new Transform());
			foreach (Type type in components)
				Add((Component)Activator.CreateInstance(type));
			Engine.roots.Add(this);
		}

		GameObject(string name) { this.name = name; }

		public bool activeInHierarchy => activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);
		public void SetActive(bool value) => activeSelf = value;

		public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();
		public AudioSource audio => GetComponent<AudioSource>();
		public ParticleSystem particleSystem => GetComponent<ParticleSystem>();

		Component Add(Component component)
		{
			component.gameObject = this;
			components.Add(component);
			if (component is Transform t)
				transform = t;
			return component;
		}

		// Clones the object with its components and children, as Instantiate does.
		internal GameObject Clone(Transform parent)
		{
			GameObject clone = new GameObject(name) { tag = tag, activeSelf = activeSelf };
			foreach (Component component in components)
				clone.Add(component.Copy());
			if (parent is not null)
			{
				clone.transform.parentTransform = parent;
				parent.children.Add(clone.transform);
			}
			foreach (Transform child in transform.children)
				child.gameObject.Clone(clone.transform);
			return clone;
		}

		public static GameObject Find(string name) => Engine.All().FirstOrDefault(g => g.name == name);
		public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.All().Where(g => g.tag == tag).ToArray();
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		internal override bool Dead => gameObject.Dead;

		public Transform transform => gameObject.transform;
		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
		public T GetComponentInChildren<T>() where T : Component =>
			GetComponent<T>() ?? transform.children.Select(c => c.GetComponentInChildren<T>()).FirstOrDefault(c => c is not null);

		public AudioSource audio => GetComponent<AudioSource>();
		public Renderer renderer => GetComponent<Renderer>();
		public ParticleSystem particleSystem => GetComponent<ParticleSystem>();
		public Rigidbody2D rigidbody2D => GetComponent<Rigidbody2D>();
		public Camera camera => GetComponent<Camera>();

		internal virtual Component Copy() => (Component)MemberwiseClone();
	}

	public class MonoBehaviour : Component
	{
		internal bool started;
		public bool enabled = true;

		// Runs the routine to its first yield now, then a step each frame.
		public void StartCoroutine(IEnumerator routine)
		{
			if (routine.MoveNext())
				Engine.coroutines.Add((this, routine));
		}

		public static void print(object message) => Debug.Log(message);

		internal override Component Copy()
		{
			MonoBehaviour copy = (MonoBehaviour)base.Copy();
			copy.started = false;
			return copy;
		}
	}

	// World position is the parent's position plus the local one; rotation and scale are not carried down.
	public class Transform : Component
	{
		internal Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		Vector3 euler;
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1.0f, 1.0f, 1.0f);

		public Vector3 position
		{
			get => parentTransform is null ? localPosition : parentTransform.position + localPosition;
			set => localPosition = parentTransform is null ? value : value - parentTransform.position;
		}

		// Read back in 0..360, as in Unity.
		public Vector3 eulerAngles
		{
			get => new Vector3(Wrap(euler.x), Wrap(euler.y), Wrap(euler.z));
			set => euler = value;
		}

		static float Wrap(float angle) => (angle % 360.0f + 360.0f) % 360.0f;

		public Quaternion rotation
		{
			get => Quaternion.Euler(eulerAngles.x, eulerAngles.y, eulerAngles.z);
			set => euler = value.euler;
		}

		// Keeps the world position, as Unity does.
		public Transform parent
		{
			get => parentTransform;
			set
			{
				Vector3 world = position;
				if (parentTransform is null)
					Engine.roots.Remove(gameObject);
				else
					parentTransform.children.Remove(this);
				parentTransform = value;
				if (value is null)
					Engine.roots.Add(gameObject);
				else
					value.children.Add(this);
				position = world;
			}
		}

		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];
		public Transform FindChild(string name) => children.FirstOrDefault(c => c.gameObject.name == name);

		internal override Component Copy()
		{
			Transform copy = (Transform)base.Copy();
			copy.parentTransform = null;
			copy.children = new List<Transform>();
			return copy;
		}
	}
}
