// Stand-in for the Unity engine's built-in components (rendering, text, camera, physics, audio,
// particles, navigation): they hold their values and draw nothing; Physics.Raycast hits nothing;
// a NavMeshAgent reaches its destination at once.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object
	{
		public int width, height;
	}
	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class Material : Object
	{
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color> { { "_Color", Color.white } };
		public Texture mainTexture;
		public Material() { }
		public Material(Material source) { mainTexture = source.mainTexture; colors = new Dictionary<string, Color>(source.colors); name = source.name; }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		public void SetTexture(string property, Texture value) { textures[property] = value; }
		public Color GetColor(string property) { return colors.TryGetValue(property, out Color c) ? c : Color.black; }
		public void SetColor(string property, Color value) { colors[property] = value; }
		public bool HasProperty(string property) { return colors.ContainsKey(property); }
	}

	public class Renderer : Component
	{
		Material[] _materials = { new Material() };
		bool owned;
		public bool enabled = true;
		public Bounds bounds;

		// As in Unity, reading material gives this renderer its own copy of the shared one.
		public Material material
		{
			get { if (!owned) { _materials[0] = new Material(_materials[0]); owned = true; } return _materials[0]; }
			set { _materials[0] = value; owned = true; }
		}
		public Material sharedMaterial { get { return _materials[0]; } set { _materials[0] = value; owned = false; } }
		public Material[] materials { get { return _materials; } set { _materials = value; } }
		internal override void CopyState(Component from, Dictionary<Object, Object> map)
		{
			var r = (Renderer)from;
			_materials = (Material[])r._materials.Clone();
			enabled = r.enabled;
			bounds = r.bounds;
		}
	}
	public class MeshRenderer : Renderer { }

	public class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
	}


	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Collider collider;
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	public struct LayerMask
	{
		public int value;
		public static implicit operator int(LayerMask m) { return m.value; }
		public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
	}

	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hit) { hit = new RaycastHit(); return false; }
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance) { hit = new RaycastHit(); return false; }
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance, int layerMask) { hit = new RaycastHit(); return false; }
		public static RaycastHit[] RaycastAll(Ray ray) { return new RaycastHit[0]; }
		public static RaycastHit[] RaycastAll(Ray ray, float distance) { return new RaycastHit[0]; }
		public static RaycastHit[] RaycastAll(Ray ray, float distance, int layerMask) { return new RaycastHit[0]; }
	}

	public class Collider : Component
	{
		public bool enabled = true;
		/// <summary>
		/// This gives a zero-size box at the transform's position, so a BoxCollider's center and
		/// size are ignored. Unity gives the collider's world-space extent.
		/// </summary>
		public Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}
	public class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;

		public static Camera main
		{
			get
			{
				GameObject go = GameObject.FindGameObjectWithTag("MainCamera");
				return go != null ? go.GetComponent<Camera>() : null;
			}
		}
		public Ray ScreenPointToRay(Vector3 p)
		{
			// Unity builds the ray from the camera's projection and field of view. Here the
			// direction comes only from the offset to the screen centre, with depth Screen.height,
			// and orthographicSize is unused. On 1024x768, point (512,384) gives (0,0,768),
			// straight ahead after rotation, and (0,384) gives (-512,0,768).
			return new Ray(transform.position, transform.rotation * new Vector3(p.x - Screen.width / 2f, p.y - Screen.height / 2f, Screen.height));
		}
	}

	public class Rigidbody : Component
	{
		public bool freezeRotation;
		public Vector3 velocity;
		// No physics runs: a force changes the velocity as an impulse on a unit mass would.
		public void AddForce(Vector3 force) { velocity += force; }
	}

	public class AudioClip : Object
	{
		public float length = 1f;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f, pitch = 1f;
		public bool loop;
		public bool isPlaying { get; private set; }
		// The clips played, newest last, and the volume of the last one-shot, this source's times
		// its scale (nothing is heard).
		public readonly List<AudioClip> played = new List<AudioClip>();
		public float oneShotVolume;

		/// <summary>
		/// isPlaying stays true until Stop or Pause, because nothing ends the clip. Unity clears it
		/// when a non-looping clip finishes.
		/// </summary>
		public void Play() { isPlaying = clip != null; if (clip != null) played.Add(clip); }
		public void Stop() { isPlaying = false; }
		public void Pause() { isPlaying = false; }
		public void PlayOneShot(AudioClip c) { PlayOneShot(c, 1f); }
		public void PlayOneShot(AudioClip c, float volumeScale) { played.Add(c); oneShotVolume = volume * volumeScale; }
		/// <summary>
		/// Both overloads do nothing here. Unity creates a temporary audio source at the position,
		/// plays the clip and then removes it.
		/// </summary>
		public static void PlayClipAtPoint(AudioClip c, Vector3 position) { }
		public static void PlayClipAtPoint(AudioClip c, Vector3 position, float volume) { }
	}

	public class AudioListener : Behaviour
	{
		public static float volume = 1f;
	}

	public class ParticleSystem : Component
	{
		public bool enableEmission = true;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f, acceleration = 8f, angularSpeed = 120f, stoppingDistance;
		Vector3 _destination;

		public Vector3 destination { get { return _destination; } set { _destination = value; transform.position = value; } }
		public Vector3 pathEndPosition { get { return _destination; } }
		public float remainingDistance { get { return enabled ? Vector3.Distance(transform.position, _destination) : 0f; } }
		public void Stop() { _destination = transform.position; }
		public void Resume() { }
	}
}
