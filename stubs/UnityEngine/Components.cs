// Stand-ins for Unity's rendering, physics and sound components. Nothing is drawn, simulated or
// heard: each holds the values the scripts set, and answers as the engine would.
using System;

namespace UnityEngine
{
	public class Material : Object
	{
		public Color color = Color.white;
		public Vector2 mainTextureOffset;
		public int renderQueue = 2000;

		public Material() { }
		public Material(Material source)
		{
			name = source.name;
			color = source.color;
			mainTextureOffset = source.mainTextureOffset;
			renderQueue = source.renderQueue;
		}

		public bool SetPass(int pass) { return true; }
	}

	public class Renderer : Component
	{
		public Material sharedMaterial;
		[NonSerialized] Material own;

		// The renderer's own copy of its shared material, made on first use, as in Unity.
		public Material material
		{
			get
			{
				if (own == null) sharedMaterial = own = sharedMaterial != null ? new Material(sharedMaterial) : new Material();
				return own;
			}
			set { sharedMaterial = own = value; }
		}
	}

	public sealed class Light : Behaviour { public float intensity = 1f; }
	public sealed class Projector : Behaviour { public float orthographicSize = 10f; }

	public sealed class GUIText : Behaviour
	{
		public string text = "";
		public Vector2 pixelOffset;
	}

	public sealed class Rigidbody : Component
	{
		public bool isKinematic;
		public Vector3 force;
		public void AddForce(Vector3 f) { force = force + f; }
	}

	public sealed class SpringJoint : Component { public float spring = 2f; }

	public sealed class AudioSource : Behaviour
	{
		public bool mute;
		[NonSerialized] bool playing;

		// There are no clips here: a sound plays from Play until Stop.
		public bool isPlaying { get { return playing; } }
		public void Play() { playing = true; }
		public void Stop() { playing = false; }
	}

	public sealed class AudioListener : Behaviour { public static float volume = 1f; }

	public sealed class ParticleSystem : Component
	{
		public bool loop = true;
		public float duration = 5f;
		[NonSerialized] readonly float startTime = Time.time;

		public bool IsAlive() { return loop || Time.time < startTime + duration; }
	}

	public static class GL
	{
		public const int LINES = 1;
		public static void PushMatrix() { }
		public static void PopMatrix() { }
		public static void LoadProjectionMatrix(Matrix4x4 mat) { }
		public static void Begin(int mode) { }
		public static void Vertex(Vector3 v) { }
		public static void End() { }
	}
}
