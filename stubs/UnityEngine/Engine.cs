// Plain stand-in for the Unity engine: time, log, application, input, camera, player prefs and physics.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float time, deltaTime, fixedTime, timeSinceLevelLoad;
		public static float timeScale = 1;
		internal static float real;
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
	}

	public enum RuntimePlatform { LinuxPlayer, IPhonePlayer }

	public static class Application
	{
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }

		// no browser here: the URL is recorded and printed
		public static void OpenURL(string url)
		{
			Host.URLs.Add(url);
			Console.WriteLine("OpenURL " + url);
		}
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public struct Touch
	{
		public Vector2 position;
		public int fingerId;
		public TouchPhase phase;
	}

	public static class Input
	{
		public static Vector3 mousePosition;
		internal static bool button0;
		public static bool GetMouseButton(int button) { return button == 0 && button0; }
		/// <summary>
		/// Always empty in this stub, unlike Unity, which returns the touches of the current frame;
		/// only the mouse fields carry input here.
		/// </summary>
		public static Touch[] touches { get { return new Touch[0]; } }
	}

	public class Camera : Behaviour
	{
		internal static List<Camera> all = new List<Camera>();
		public int pixelWidth = 640, pixelHeight = 960;

		public Camera() { all.Add(this); }

		/// <summary>
		/// Picks the first active, enabled camera that is not a prefab, unlike Unity, which takes
		/// the first enabled camera tagged MainCamera.
		/// </summary>
		public static Camera main { get { return all.FirstOrDefault(c => c && c.go._active && !c.go.prefab && c.enabled); } }

		// one screen pixel a world unit, the screen's centre at the camera
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			var c = transform.position;
			return new Vector3(c.x + p.x - pixelWidth / 2f, c.y + p.y - pixelHeight / 2f, p.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			var c = transform.position;
			// Always returns z as 0, unlike Unity, whose z is the point's distance from the
			// camera.
			return new Vector3(p.x - c.x + pixelWidth / 2f, p.y - c.y + pixelHeight / 2f, 0);
		}
	}

	// kept in memory, loaded from and saved to the file that Host.Reload names
	public static class PlayerPrefs
	{
		static Dictionary<string, string> prefs = new Dictionary<string, string>();
		static string file;

		internal static void Load(string path)
		{
			file = path;
			if (path != null && File.Exists(path))
				foreach (var line in File.ReadAllLines(path))
				{
					var kv = line.Split('\t');
					if (kv.Length == 2) prefs[kv[0]] = kv[1];
				}
		}

		public static int GetInt(string key, int defaultValue) { string v; return prefs.TryGetValue(key, out v) ? int.Parse(v) : defaultValue; }
		public static float GetFloat(string key, float defaultValue)
		{
			string v;
			return prefs.TryGetValue(key, out v) ? float.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
		}
		public static void SetInt(string key, int value) { Set(key, value.ToString()); }
		public static void SetFloat(string key, float value) { Set(key, value.ToString("R", CultureInfo.InvariantCulture)); }

		static void Set(string key, string value)
		{
			prefs[key] = value;
			// Every set rewrites the whole file at once, unlike Unity, which writes prefs on Save
			// or when the application quits.
			if (file != null) File.WriteAllLines(file, prefs.Select(kv => kv.Key + "\t" + kv.Value));
		}
	}

	public class UnityException : Exception
	{
		public UnityException(string message) : base(message) { }
	}

	public struct Ray
	{
		public Vector3 origin, direction;
	}

	public struct RaycastHit
	{
		public Collider collider;
	}

	public class Rigidbody : Component { }

	public class Collider : Component
	{
		public bool isTrigger;
		internal virtual bool Hit(Vector3 origin, float distance) { return false; }
		internal virtual bool Overlaps(Collider other) { return false; }
	}

	// a box on its transform, turned by the transform's z rotation
	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		Vector3 world { get { return transform.position + transform.rotation * center; } }
		Vector2 axis(Vector3 a) { var v = transform.rotation * a; return new Vector2(v.x, v.y); }

		// a ray along +z from origin
		internal override bool Hit(Vector3 origin, float distance)
		{
			var c = world;
			var d = new Vector2(origin.x - c.x, origin.y - c.y);
			return Math.Abs(Dot(d, axis(Vector3.right))) <= size.x / 2 && Math.Abs(Dot(d, axis(Vector3.up))) <= size.y / 2
				&& c.z + size.z / 2 >= origin.z && c.z - size.z / 2 <= origin.z + distance;
		}

		// separating axes in the plane of the screen
		internal override bool Overlaps(Collider other)
		{
			var b = other as BoxCollider;
			if (b == null) return false;
			var d = (Vector2)(b.world - world);
			foreach (var n in new[] { axis(Vector3.right), axis(Vector3.up), b.axis(Vector3.right), b.axis(Vector3.up) })
				if (Math.Abs(Dot(d, n)) > Radius(n) + b.Radius(n)) return false;
			return true;
		}

		float Radius(Vector2 n)
		{
			return size.x / 2 * Math.Abs(Dot(axis(Vector3.right), n)) + size.y / 2 * Math.Abs(Dot(axis(Vector3.up), n));
		}

		static float Dot(Vector2 a, Vector2 b) { return a.x * b.x + a.y * b.y; }
	}

	// rays go along +z, hitting the colliders of active objects on the mask's layers
	public static class Physics
	{
		/// <summary>
		/// The direction argument is ignored here, unlike Unity, which casts the ray along it.
		/// </summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, float distance, int layerMask)
		{
			return Hits(origin, distance, layerMask).Any();
		}

		public static RaycastHit[] RaycastAll(Ray ray, float distance, int layerMask)
		{
			return Hits(ray.origin, distance, layerMask).Select(c => new RaycastHit { collider = c }).ToArray();
		}

		static IEnumerable<Collider> Hits(Vector3 origin, float distance, int layerMask)
		{
			return Host.colliders.Where(c => !c.destroyed && c.go._active && !c.go.prefab && (layerMask & 1 << c.go.layer) != 0
				&& c.Hit(origin, distance)).ToList();
		}
	}
}
