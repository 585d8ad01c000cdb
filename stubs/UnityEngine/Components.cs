// Stand-in for the engine's plain components and assets: Camera, Light, AudioSource, Renderer, Rigidbody, GUITexture, textures, clips, materials, quality settings.
namespace UnityEngine
{
	public class Texture : Object { }
	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { }
	}
	public class Material : Object { }
	public class AudioClip : Object
	{
		public float length;
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
	}

	public enum LightShadows { None, Hard, Soft }
	public class Light : Behaviour
	{
		public LightShadows shadows;
	}

	public class AudioSource : Behaviour
	{
		public bool mute;
		public bool loop;
		public float minDistance = 1, volume = 1, spatialBlend;
		public AudioClip clip;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class Renderer : Component
	{
		public Material sharedMaterial;
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public float drag, angularDrag = 0.05f;
	}

	/// <summary>A GUI element placed by its transform's position in viewport units plus pixelInset.</summary>
	public class GUITexture : Behaviour
	{
		public Texture texture;
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Rect pixelInset;

		/// <summary>Screen rectangle, origin bottom-left as touches are.</summary>
		public Rect screenRect
		{
			get { Vector3 p = transform.position; return new Rect(p.x * Screen.width + pixelInset.x, p.y * Screen.height + pixelInset.y, pixelInset.width, pixelInset.height); }
		}
		public bool HitTest(Vector3 screenPosition) { return screenRect.Contains(screenPosition); }
	}

	public static class QualitySettings
	{
		static int level = 2;
		public static void SetQualityLevel(int index, bool applyExpensiveChanges) { level = index; }
		public static int GetQualityLevel() { return level; }
	}
}
