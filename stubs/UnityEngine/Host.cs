// Plain stand-in for the Unity engine's player loop: the host-side calls that run the game here.
// Reload (a domain reload and a new scene), Prefab, Frame, SetMouse, Focus; Unity itself is not rebuilt.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;

namespace UnityEngine
{
	public static class Host
	{
		// one fixed step a frame, so that runs repeat exactly
		public static float Step = 1f / 60;
		public static List<string> URLs = new List<string>();

		internal static bool running;
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static List<Collider> colliders = new List<Collider>();
		static HashSet<(Collider, Collider)> overlaps = new HashSet<(Collider, Collider)>();
		static Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

		// resets every static of the engine and of the game's assembly, as entering play mode does, then loads the player prefs
		public static void Reload(string prefsFile, params Assembly[] game)
		{
			foreach (var t in game.Append(typeof(Host).Assembly).SelectMany(a => a.GetTypes()))
			{
				if (t.ContainsGenericParameters) continue;
				foreach (var f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
				if (t.TypeInitializer == null) continue;
				var dm = new DynamicMethod("cctor", null, Type.EmptyTypes, t.Module, true);
				var il = dm.GetILGenerator();
				il.Emit(OpCodes.Call, t.TypeInitializer);
				il.Emit(OpCodes.Ret);
				dm.Invoke(null, null);
			}
			PlayerPrefs.Load(prefsFile);
		}

		// an object that only Instantiate copies: out of the frame loop and of physics
		public static void Prefab(GameObject go)
		{
			go.prefab = true;
			foreach (var t in go.transform.children) Prefab(t.gameObject);
		}

		public static void SetMouse(Vector3 screen, bool down)
		{
			Input.mousePosition = screen;
			Input.button0 = down;
		}

		// the app lost (false) or regained (true) the focus
		public static void Focus(bool focused)
		{
			// Only OnApplicationPause is sent; Unity also sends OnApplicationFocus.
			foreach (var mb in Live()) Send(mb, "OnApplicationPause", !focused);
		}

		public static void Frame()
		{
			if (!running)
			{
				running = true;
				// Awake goes to every behaviour outside a prefab, even on an inactive object,
				// unlike Unity, which waits until the object is active.
				foreach (var mb in behaviours.Where(b => !b.go.prefab).ToList()) Awake(mb);
			}
			Time.real += Step;
			Time.deltaTime = Step * Time.timeScale;
			Time.time += Time.deltaTime;
			// fixedTime follows time each frame; in Unity it advances in fixedDeltaTime steps.
			Time.fixedTime = Time.timeSinceLevelLoad = Time.time;

			foreach (var mb in Live())
				if (mb.enabled && !mb.started)
				{
					mb.started = true;
					var r = Send(mb, "Start") as IEnumerator;
					if (r != null) mb.StartCoroutine(r);
				}
			// No FixedUpdate or OnTriggerExit is sent here, unlike Unity.
			Triggers();
			foreach (var mb in Live()) if (mb.enabled && mb.started) Send(mb, "Update");
			foreach (var mb in Live())
				foreach (var c in mb.routines.ToArray())
					if (!c.Step()) mb.routines.Remove(c);
			foreach (var mb in Live()) if (mb.enabled && mb.started) Send(mb, "LateUpdate");
		}

		static List<MonoBehaviour> Live()
		{
			behaviours.RemoveAll(b => b.destroyed);
			return behaviours.Where(b => b.go._active && !b.go.prefab).ToList();
		}

		internal static Component Add(GameObject go, Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c.go = go;
			go.components.Add(c);
			if (c is MonoBehaviour) behaviours.Add((MonoBehaviour)c);
			if (c is Collider) colliders.Add((Collider)c);
			return c;
		}

		internal static void Awake(Component c)
		{
			var mb = c as MonoBehaviour;
			if (mb == null || mb.awoken) return;
			mb.awoken = true;
			Send(mb, "Awake");
		}

		// calls a message method found by name on the class or its bases, private ones included
		internal static object Send(Component c, string message, params object[] args)
		{
			var key = (c.GetType(), message + args.Length);
			MethodInfo m;
			if (!messages.TryGetValue(key, out m))
			{
				for (var t = c.GetType(); m == null && t != null; t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == message && x.GetParameters().Length == args.Length);
				messages[key] = m;
			}
			if (m == null) return null;
			try { return m.Invoke(c, args); }
			catch (TargetInvocationException e) { Debug.LogError(e.InnerException); return null; }
		}

		internal static void Destroy(Object o)
		{
			var go = o as GameObject;
			if (go == null)
			{
				var c = (Component)o;
				Destroyed(c);
				c.go.components.Remove(c);
				return;
			}
			foreach (var t in go.transform.children.ToArray()) Destroy(t.gameObject);
			if (go.transform._parent != null) go.transform._parent.children.Remove(go.transform);
			foreach (var c in go.components) Destroyed(c);
			go.destroyed = true;
		}

		// OnDestroy goes to a behaviour that has had its Awake, as in Unity
		static void Destroyed(Component c)
		{
			var mb = c as MonoBehaviour;
			if (mb != null && mb.awoken && !mb.destroyed) Send(mb, "OnDestroy");
			c.destroyed = true;
		}

		// copies the object with its children and components, pointing references into the original at the copy
		internal static Object Clone(Object original)
		{
			var src = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			var copy = CloneTree(src, map);
			foreach (var pair in map.ToList())
				if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map);
			copy.transform.localPosition = src.transform.position;
			copy.transform.localRotation = src.transform.rotation;
			if (running) foreach (var c in map.Values.OfType<Component>().ToList()) Awake(c);
			return map[original];
		}

		static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
		{
			var go = new GameObject(src.name + "(Clone)") { layer = src.layer, _active = src._active };
			map[src] = go;
			map[src.transform] = go.transform;
			foreach (var c in src.components.Skip(1)) map[c] = Add(go, c.GetType());
			foreach (var t in src.transform.children)
			{
				var child = CloneTree(t.gameObject, map).transform;
				child._parent = go.transform;
				go.transform.children.Add(child);
			}
			return go;
		}

		// the fields Unity serializes: public or [SerializeField], not [NonSerialized]; all of the engine's own
		static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
		{
			for (var t = from.GetType(); t != typeof(Object); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly) continue;
					if (t.Assembly != typeof(Host).Assembly && !f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
					f.SetValue(to, Map(f.GetValue(from), map));
				}
		}

		static object Map(object value, Dictionary<Object, Object> map)
		{
			Object mapped;
			if (value is Object && map.TryGetValue((Object)value, out mapped)) return mapped;
			var array = value as Array;
			if (array == null) return value;
			array = (Array)array.Clone();
			for (int i = 0; i < array.Length; i++) array.SetValue(Map(array.GetValue(i), map), i);
			return array;
		}

		// trigger messages: a pair of overlapping colliders, one a trigger and one with a Rigidbody
		static void Triggers()
		{
			colliders.RemoveAll(c => c.destroyed);
			var live = colliders.Where(c => c.go._active && !c.go.prefab).ToList();
			var now = new HashSet<(Collider, Collider)>();
			foreach (var a in live)
			{
				if (a.GetComponent(typeof(Rigidbody)) == null) continue;
				foreach (var b in live)
				{
					if (b.go == a.go || !(a.isTrigger || b.isTrigger) || !a.Overlaps(b)) continue;
					if (b.GetComponent(typeof(Rigidbody)) != null && live.IndexOf(b) < live.IndexOf(a)) continue;
					var message = overlaps.Contains((a, b)) ? "OnTriggerStay" : "OnTriggerEnter";
					now.Add((a, b));
					foreach (var mb in a.go.components.OfType<MonoBehaviour>().ToList()) Send(mb, message, b);
					foreach (var mb in b.go.components.OfType<MonoBehaviour>().ToList()) Send(mb, message, a);
				}
			}
			overlaps = now;
		}
	}
}
