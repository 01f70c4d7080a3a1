// Plain stand-in for the Unity engine: sound, meshes, renderers, textures, texts, particles and WWW.
// They hold their data; nothing is played or drawn.
using System;
using System.IO;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length;
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	// a source that doesn't loop stops playing once its clip's length has passed
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public bool playOnAwake = true;
		public float volume = 1, pitch = 1;
		[NonSerialized] bool playing;
		[NonSerialized] float started_at;

		public bool isPlaying
		{
			get
			{
				if (playing && !loop && clip != null && Time.real - started_at >= clip.length) playing = false;
				return playing;
			}
		}
		public void Play() { playing = true; started_at = Time.real; }
		/// <summary>
		/// Ignores the clip it is given and restarts the source's own clip; Unity plays the given
		/// clip over whatever is playing.
		/// </summary>
		public void PlayOneShot(AudioClip c) { Play(); }
		/// <summary>
		/// Same as Stop here; Unity resumes a paused source from where it left off.
		/// </summary>
		public void Pause() { playing = false; }
		public void Stop() { playing = false; }
	}

	public class Mesh : Object
	{
		public Vector3[] vertices;
		public int[] triangles;
		public Color[] colors;
		public Vector2[] uv, uv1;
		public void RecalculateBounds() { }
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh, mesh;
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		[NonSerialized] Material _material;
		public Material material { get { return _material ?? (_material = new Material()); } }
	}
	public class MeshRenderer : Renderer { }

	public class Texture : Object
	{
		public int width, height;
	}
	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class Font : Object { }

	public class TextMesh : Component
	{
		public string text;
	}

	public class GUIText : Behaviour
	{
		public string text;
		public Font font;
		[NonSerialized] Material _material;
		public Material material { get { return _material ?? (_material = new Material()); } }
	}

	public class ParticleEmitter : Component
	{
		public bool emit;
		public Vector3 localVelocity;
		public int particleCount;
		public void Emit() { particleCount++; }
		public void ClearParticles() { particleCount = 0; }
	}

	// reads a local file or file:// URL (no network here); a PNG becomes a Texture2D of its size. As in Unity, a failed
	// load sets error, and texture is then a small placeholder image (Unity's 8x8 question mark)
	public class WWW
	{
		public string url, error;
		byte[] data;

		// as a query's value: '+' for a space, %XX for what is reserved
		public static string EscapeURL(string s) { return System.Net.WebUtility.UrlEncode(s); }

		public WWW(string url)
		{
			this.url = url;
			try { data = File.ReadAllBytes(url.StartsWith("file://") ? url.Substring(7) : url); }
			catch (Exception e) { error = e.Message; }
		}

		public Texture2D texture
		{
			get
			{
				if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G')
					return new Texture2D(8, 8);
				Func<int, int> be = i => data[i] << 24 | data[i + 1] << 16 | data[i + 2] << 8 | data[i + 3];
				return new Texture2D(be(16), be(20));
			}
		}
	}
}
