// A stand-in of the Unity engine: the components the game uses. Nothing is drawn and no sound is made;
// what would be seen or heard is kept for the host to show.
using System.Linq;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material();
		public string sortingLayerName = "Default";

		internal override Component Copy()
		{
			Renderer copy = (Renderer)base.Copy();
			copy.material = new Material { color = material.color };
			return copy;
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
	}

	public class Material
	{
		public Color color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
	}

	// A blank placeholder: a name and a size in world units.
	public class Sprite : Object
	{
		public Sprite(string name, float width, float height)
		{
			this.name = name;
			bounds = new Bounds { size = new Vector3(width, height, 0.0f) };
		}

		public Bounds bounds { get; }
	}

	public struct Bounds
	{
		public Vector3 size;
	}

	public class TextMesh : Component
	{
		public string text = "";
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Component
	{
		public AudioClip clip;
		public float volume = 1.0f;
		public float pitch = 1.0f;

		public void Play() => Engine.sounds.Add(clip ? clip.name : gameObject.name);
		public void PlayOneShot(AudioClip oneShot) => Engine.sounds.Add(oneShot.name);
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying;
		public void Play() => isPlaying = true;
	}

	// Moves its object by its velocity each frame.
	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
	}

	// A box of the given size around its object's position.
	public class Collider2D : Component
	{
		public Vector2 size = new Vector2(1.0f, 1.0f);

		internal bool Overlaps(Collider2D other) => Overlaps(other.transform.position, size + other.size);
		internal bool Contains(Vector3 point) => Overlaps(point, size);

		bool Overlaps(Vector3 point, Vector2 box)
		{
			Vector3 d = transform.position - point;
			return Mathf.Abs(d.x) * 2.0f < box.x && Mathf.Abs(d.y) * 2.0f < box.y;
		}
	}

	// Orthographic, with a half height of 5 world units on the screen.
	public class Camera : Component
	{
		public static Camera main =>
			GameObject.FindGameObjectsWithTag("MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c is not null);

		public Vector3 ScreenToWorldPoint(Vector3 pixel)
		{
			float unitsPerPixel = 10.0f / Screen.height;
			return transform.position + new Vector3(pixel.x - Screen.width / 2.0f, pixel.y - Screen.height / 2.0f, 0.0f) * unitsPerPixel;
		}
	}
}
