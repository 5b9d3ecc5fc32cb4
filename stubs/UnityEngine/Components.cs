// Stand-in for Unity (UnityEngine): built-in components without a renderer (Camera, Animation, ParticleSystem, audio...).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60, orthographicSize = 5;
		public Rect rect = new Rect(0, 0, 1, 1);
		public int Rendered;	// Render() calls, there being no renderer

		public static Camera main
		{
			get
			{
				Camera first = null;
				foreach (Camera c in FindObjectsOfType(typeof(Camera)))
					if (c.enabled) { if (c.tag == "MainCamera") return c; if (first == null) first = c; }
				// When no enabled camera is tagged MainCamera, this falls back to the first
				// enabled camera found, where Unity returns null.
				return first;
			}
		}

		public void Render() { Rendered++; }

		float W { get { return Screen.width * rect.width; } }
		float H { get { return Screen.height * rect.height; } }
		float Tan { get { return Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); } }

		public Ray ScreenPointToRay(Vector3 position)
		{
			float nx = (position.x - rect.x * Screen.width) / W * 2 - 1, ny = (position.y - rect.y * Screen.height) / H * 2 - 1;
			return new Ray(transform.position, transform.rotation * new Vector3(nx * Tan * W / H, ny * Tan, 1));
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float nx = l.x / (l.z * Tan * W / H), ny = l.y / (l.z * Tan);
			return new Vector3((nx + 1) / 2 * W + rect.x * Screen.width, (ny + 1) / 2 * H + rect.y * Screen.height, l.z);
		}
	}

	public class Rigidbody : Component { }

	public class Collision
	{
		internal Collision(GameObject other) { gameObject = other; }
		public GameObject gameObject { get; private set; }
		public Transform transform { get { return gameObject.transform; } }
		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
	}

	// Records the clips played; a clip plays until another one starts or Stop.
	public class Animation : Behaviour
	{
		public readonly List<string> Played = new List<string>();
		string current;
		public bool isPlaying { get { return current != null; } }
		/// <summary>
		/// Accepts any name and returns true; Unity returns false when no clip of that name exists.
		/// </summary>
		public bool Play(string animation) { current = animation; Played.Add(animation); return true; }
		public void Stop() { current = null; }
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public readonly List<AudioClip> Played = new List<AudioClip>();	// clips started, one-shots included
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; Played.Add(clip); }
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip clip) { Played.Add(clip); }
	}

	public class AudioClip : Object { }

	public class GUIText : Behaviour
	{
		public string text;
	}
}
