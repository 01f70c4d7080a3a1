// Plain stand-in for the Unity engine: objects, components, behaviours, transforms and coroutines.
// Nothing is drawn here; it holds only what FingerRider calls, run by Host (Host.cs).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		[NonSerialized] internal bool destroyed;

		public static implicit operator bool(Object o) { return o != null && !o.destroyed; }

		public static Object Instantiate(Object original) { return Host.Clone(original); }
		/// <summary>
		/// Destroys at once in this stub, unlike Unity, whose Destroy takes effect only after the
		/// current frame's update loop.
		/// </summary>
		public static void Destroy(Object o) { Host.Destroy(o); }
		public static void DestroyImmediate(Object o, bool allowDestroyingAssets) { Host.Destroy(o); }
		/// <summary>
		/// Empty in this stub; in Unity it keeps the object alive when a new scene loads.
		/// </summary>
		public static void DontDestroyOnLoad(Object o) { }
	}

	public sealed class GameObject : Object
	{
		[NonSerialized] internal List<Component> components = new List<Component>();
		[NonSerialized] internal bool prefab;
		[NonSerialized] internal bool _active = true;
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			Host.Add(this, typeof(Transform));
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }

		// the object's own flag, as in Unity 3
		public bool active
		{
			get { return _active; }
			set
			{
				if (_active == value) return;
				_active = value;
				foreach (var c in components.ToArray())
				{
					var mb = c as MonoBehaviour;
					if (mb == null || !mb.awoken) continue;
					if (!value) mb.StopAllCoroutines();
					if (mb.enabled) Host.Send(mb, value ? "OnEnable" : "OnDisable");
				}
			}
		}

		public void SetActiveRecursively(bool state)
		{
			active = state;
			foreach (var t in transform.children.ToArray()) t.gameObject.SetActiveRecursively(state);
		}

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (var t in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
					if (t != null && GetComponent(t) == null) AddComponent(t == typeof(Collider) ? typeof(BoxCollider) : t);
			var c = Host.Add(this, type);
			// Awake runs here even when the object is inactive, unlike Unity, which defers Awake
			// until the object is first activated.
			if (Host.running && !prefab) Host.Awake(c);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (var c in components) if (type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponent<T>() where T : class { return GetComponent(typeof(T)) as T; }
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject go;
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public Collider collider { get { return GetComponent(typeof(Collider)) as Collider; } }
		public Renderer renderer { get { return GetComponent(typeof(Renderer)) as Renderer; } }
		public Component GetComponent(Type type) { return go.GetComponent(type); }
		public T GetComponent<T>() where T : class { return go.GetComponent<T>(); }
	}

	public class Behaviour : Component
	{
		bool _enabled = true;
		public bool enabled
		{
			get { return _enabled; }
			set
			{
				if (_enabled == value) return;
				_enabled = value;
				var mb = this as MonoBehaviour;
				if (mb != null && mb.awoken && go._active) Host.Send(mb, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal List<Coroutine> routines = new List<Coroutine>();
		[NonSerialized] internal bool awoken, started;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var c = new Coroutine { routine = routine };
			routines.Add(c);
			if (!c.Step()) routines.Remove(c);
			return c;
		}

		// stops the coroutine that was started from this very iterator
		public void StopCoroutine(IEnumerator routine)
		{
			if (routine == null) throw new NullReferenceException("routine is null");
			foreach (var c in routines)
				if (c.routine == routine) c.stopped = true;
			routines.RemoveAll(c => c.stopped);
		}

		public void StopAllCoroutines()
		{
			foreach (var c in routines) c.stopped = true;
			routines.Clear();
		}
	}

	public class Transform : Component
	{
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		[NonSerialized] internal Transform _parent;
		[NonSerialized] internal List<Transform> children = new List<Transform>();

		// keeps the world position and rotation, as Unity does
		public Transform parent
		{
			get { return _parent; }
			set
			{
				var p = position;
				var r = rotation;
				if (_parent != null) _parent.children.Remove(this);
				_parent = value;
				if (value != null) value.children.Add(this);
				position = p;
				rotation = r;
			}
		}

		public Vector3 position
		{
			// No scale is applied here, unlike Unity, whose world position also includes each
			// parent's scale.
			get { return _parent == null ? localPosition : _parent.position + _parent.rotation * localPosition; }
			set { localPosition = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * (value - _parent.position); }
		}

		public Quaternion rotation
		{
			get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
			set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
		}
	}

	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal IEnumerator routine;
		internal bool stopped;
		float resume_at;

		// runs to the next yield; false once finished
		internal bool Step()
		{
			if (stopped) return false;
			if (Time.time < resume_at) return true;
			if (!routine.MoveNext()) return false;
			var w = routine.Current as WaitForSeconds;
			// Only WaitForSeconds delays here; any other yielded value, a Coroutine included,
			// resumes on the next frame, whereas Unity waits for a yielded Coroutine to finish.
			resume_at = w != null ? Time.time + w.seconds : 0;
			return !stopped;
		}
	}

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	public sealed class ExecuteInEditMode : Attribute { }
	public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
	[AttributeUsage(AttributeTargets.Method)]
	public sealed class ContextMenu : Attribute
	{
		public string menuItem;
		public ContextMenu(string name) { menuItem = name; }
	}
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1, m_Type2;
		public RequireComponent(Type type) { m_Type0 = type; }
		public RequireComponent(Type type, Type type2) { m_Type0 = type; m_Type1 = type2; }
	}
}
