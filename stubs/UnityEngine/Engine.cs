// Stand-in for the Unity engine: the player loop and the driver that the start and the tests use to step
// frames, register scene builders, pass input and read what was drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public struct Drawing
	{
		public string owner, kind, text;
		public Rect rect;
		public float rotation;
	}

	public static class Engine
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<(MonoBehaviour b, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
		static List<(Object o, float time)> destroys = new List<(Object, float)>();
		static Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();
		static List<MonoBehaviour> pending = new List<MonoBehaviour>();
		static int batch;
		internal static int assetDepth, levelToLoad = -1;
		internal static string clickLabel, typed, drawer;

		/// <summary>A builder per level: it creates the scene's objects, as Unity does when it loads a scene.</summary>
		public static readonly Dictionary<int, Action> Scenes = new Dictionary<int, Action>();
		/// <summary>Run at the start and the end of every frame (the network stand-in hooks in here).</summary>
		public static event Action BeforeFrame, AfterFrame;
		/// <summary>What OnGUI drew in the last frame.</summary>
		public static readonly List<Drawing> Drawn = new List<Drawing>();
		/// <summary>Exceptions of the scripts and messages without receiver, as Unity's console shows them.</summary>
		public static readonly List<string> Errors = new List<string>();
		public static IEnumerable<GameObject> Objects => objects;

		internal static void Register(GameObject go)
		{
			if (assetDepth > 0)
				go.asset = true;
			else
				objects.Add(go);
		}

		internal static void AwakeAll(List<MonoBehaviour> list)
		{
			foreach (MonoBehaviour b in list)
			{
				if (b.awoken || b.destroyed || b.gameObject.asset || !b.gameObject.active)
					continue;
				if (batch > 0)
					pending.Add(b);
				else
				{
					b.awoken = true;
					Send(b, "Awake", null);
				}
			}
		}

		static void EndBatch()
		{
			if (--batch > 0)
				return;
			List<MonoBehaviour> list = pending.ToList();
			pending.Clear();
			AwakeAll(list);
		}

		public static void Error(string text)
		{
			Errors.Add(text);
			Console.WriteLine("Error: " + text);
		}

		static MethodInfo Method(Type type, string name, bool hasArg)
		{
			if (methods.TryGetValue((type, name, hasArg), out MethodInfo found))
				return found;
			List<MethodInfo> all = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				all.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(m => m.Name == name && m.GetParameters().Length < 2));
			return methods[(type, name, hasArg)] = all.OrderBy(m => m.GetParameters().Length == (hasArg ? 1 : 0) ? 0 : 1).FirstOrDefault();
		}

		/// <summary>Calls a script's method; an exception is reported, as Unity does, and the frame goes on.</summary>
		public static void Call(object target, MethodInfo m, object[] args)
		{
			try
			{
				m.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Error(e.InnerException.ToString());
			}
		}

		static bool Send(MonoBehaviour b, string name, object value)
		{
			MethodInfo m = Method(b.GetType(), name, value != null);
			if (m == null)
				return false;
			ParameterInfo[] ps = m.GetParameters();
			Call(b, m, ps.Length == 0 ? null : new[] { value ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) });
			return true;
		}

		internal static void Send(GameObject go, string name, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList())
				received |= !b.destroyed && Send(b, name, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Error("SendMessage " + name + " has no receiver! (" + go.name + ")");
		}

		/// <summary>Sends a message to every active object, as PUN sends its callbacks.</summary>
		public static void SendToAll(string name, object value = null)
		{
			foreach (GameObject go in objects.Where(o => o.active).ToList())
				if (!go.destroyed)
					Send(go, name, value, SendMessageOptions.DontRequireReceiver);
		}

		static List<T> All<T>() => objects.Where(o => o.active).SelectMany(o => o.components.OfType<T>()).ToList();

		internal static GameObject Clone(GameObject original)
		{
			batch++;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject go = CloneTree(original, null, map);
			foreach (Object c in map.Values)
				foreach (FieldInfo f in Fields(c.GetType()))
				{
					object v = f.GetValue(c);
					if (v is Object o && map.TryGetValue(o, out Object to))
						f.SetValue(c, to);
					else if (v is Object[] arr)
						for (int i = 0; i < arr.Length; i++)
							if (arr[i] != null && map.TryGetValue(arr[i], out Object e))
								arr.SetValue(e, i);
				}
			go.name += "(Clone)";
			EndBatch();
			return go;
		}

		/// <summary>The fields that Unity copies: an engine component's own state, and a script's public or serialized fields.</summary>
		static IEnumerable<FieldInfo> Fields(Type type)
		{
			for (Type t = type; t != typeof(Component) && t != typeof(GameObject); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsNotSerialized && (t.Assembly == typeof(Engine).Assembly || f.IsPublic || f.IsDefined(typeof(SerializeField))))
						yield return f;
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(src.name) { tag = src.tag };
			go.active = false;
			map[src] = go;
			map[src.transform] = go.transform;
			go.transform.SetParent(parent);
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localRotation = src.transform.localRotation;
			go.transform.localScale = src.transform.localScale;
			foreach (Component c in src.components.Skip(1))
			{
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				foreach (FieldInfo f in Fields(c.GetType()))
				{
					object v = f.GetValue(c);
					// Arrays and lists are copied shallowly, and fields holding other non-engine
					// class instances are shared with the original; Unity's Instantiate copies
					// serializable nested class instances by value.
					if (v is Array a)
						v = a.Clone();
					else if (v is System.Collections.IList && v.GetType().IsGenericType)
						v = Activator.CreateInstance(v.GetType(), v);
					else if (v is Material m)
						v = new Material(m);
					f.SetValue(copy, v);
				}
				copy.gameObject = go;
				go.components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in src.transform)
				CloneTree(child.gameObject, go.transform, map);
			go.active = src.active;
			return go;
		}

		internal static void Destroy(Object obj, float t)
		{
			if (obj)
				destroys.Add((obj, Time.time + t));
		}

		static void DestroyNow(Object obj)
		{
			if (!obj)
				return;
			// No OnDisable or OnDestroy message is sent to the scripts of a destroyed object,
			// unlike Unity, which sends both.
			obj.destroyed = true;
			if (obj is GameObject go)
			{
				foreach (Transform child in go.transform)
					DestroyNow(child.gameObject);
				go.components.ForEach(c => c.destroyed = true);
				go.transform.SetParent(null);
				objects.Remove(go);
			}
			else if (obj is Component c)
				c.gameObject.components.Remove(c);
		}

		internal static void LoadScene(int level)
		{
			foreach (GameObject go in objects.Where(o => o.transform.parent == null && !o.keep).ToList())
				DestroyNow(go);
			batch++;
			Application.loadedLevel = level;
			// No OnLevelWasLoaded message follows the load, unlike Unity, which sends it to the
			// scripts once the level is loaded.
			Scenes[level]();
			EndBatch();
		}

		/// <summary>Forgets the whole scene and the input, as a new start of the program does.</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects.ToList())
				DestroyNow(go);
			invokes.Clear();
			destroys.Clear();
			Errors.Clear();
			Time.timeScale = 1;
			levelToLoad = -1;
			Input.Clear();
		}

		static void Phase(string name)
		{
			List<MonoBehaviour> list = All<MonoBehaviour>().Where(b => b.awoken).ToList();
			foreach (MonoBehaviour b in list)
			{
				if (b.destroyed || !b.enabled || !b.gameObject.active)
					continue;
				if (!b.started)
				{
					b.started = true;
					Send(b, "Start", null);
				}
				GUI.matrix = new Matrix4x4();
				drawer = b.name;
				if (!b.destroyed && b.enabled)
					Send(b, name, null);
			}
		}

		/// <summary>One frame of 1/30 s times Time.timeScale: the scripts' updates, invokes, animations, OnGUI, then the
		/// destroys and the level load that are due.</summary>
		public static void Step()
		{
			Time.deltaTime = Time.fixedDeltaTime * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.frameCount++;
			BeforeFrame?.Invoke();
			// FixedUpdate runs exactly once per frame here, with the same delta as Update; Unity
			// runs it zero or more times per frame at its own fixed step.
			Phase("FixedUpdate");
			All<Rigidbody>().ForEach(r => r.Step(Time.deltaTime));
			Phase("Update");
			foreach (var inv in invokes.Where(i => i.time <= Time.time).ToList())
			{
				invokes.Remove(inv);
				if (!inv.b.destroyed)
					Send(inv.b, inv.method, null);
			}
			All<Animation>().ForEach(a => a.Tick(Time.deltaTime));
			Phase("LateUpdate");
			Drawn.Clear();
			// OnGUI is called once per frame here, while Unity calls it at least twice a frame
			// (layout, then repaint) and again for each input event.
			Phase("OnGUI");
			clickLabel = typed = null;
			AfterFrame?.Invoke();
			foreach (var d in destroys.Where(d => d.time <= Time.time).ToList())
			{
				destroys.Remove(d);
				DestroyNow(d.o);
			}
			if (levelToLoad >= 0)
			{
				int level = levelToLoad;
				levelToLoad = -1;
				LoadScene(level);
			}
			Input.EndFrame();
		}

		/// <summary>The pointer (mouse and first touch) at a screen point, pressed or not.</summary>
		public static void Pointer(float x, float y, bool pressed)
		{
			Input.mousePosition = new Vector3(x, y, 0);
			Input.down |= pressed && !Input.held;
			Input.up |= !pressed && Input.held;
			Input.held = pressed;
		}

		public static void Tilt(float x) => Input.acceleration = new Vector3(x, 0, -1);
		public static void Key(KeyCode key) => Input.keys.Add(key);
		/// <summary>Text typed into the text field that OnGUI draws next.</summary>
		public static void Type(string text) => typed = text;
		/// <summary>Clicks the GUILayout button with this label in the next OnGUI.</summary>
		public static void Click(string label) => clickLabel = label;
	}

	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer }
	public enum KeyCode { None, Escape, Return, Space }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static bool isEditor;
		public static int loadedLevel;
		public static void LoadLevel(int level) => Engine.levelToLoad = level;
	}

	public static class SystemInfo
	{
		public static string deviceModel = "PC";
	}

	public static class Screen
	{
		/// <summary>
		/// A fixed size, unlike Unity, where these report the current window or device.
		/// </summary>
		public const int width = 960, height = 640;
		public static int sleepTimeout;
	}

	public static class Time
	{
		public static float deltaTime, time, timeScale = 1, fixedDeltaTime = 1 / 30f;
		public static int frameCount;
	}

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	public struct AccelerationEvent
	{
		public Vector3 acceleration;
		public float deltaTime;
	}

	public static class Input
	{
		internal static bool held, down, up;
		internal static HashSet<KeyCode> keys = new HashSet<KeyCode>();
		public static Vector3 mousePosition { get; internal set; }
		public static Vector3 acceleration { get; internal set; }
		public static AccelerationEvent[] accelerationEvents => new[] { new AccelerationEvent { acceleration = acceleration, deltaTime = Time.deltaTime } };
		public static bool GetMouseButton(int button) => button == 0 && held;
		public static bool GetMouseButtonDown(int button) => button == 0 && down;
		public static bool GetMouseButtonUp(int button) => button == 0 && up;
		public static bool GetKeyDown(KeyCode key) => keys.Contains(key);

		/// <summary>
		/// The mouse doubles as a single touch, which Unity does not do. The phase is Began on the
		/// press frame, Ended on release and Moved otherwise, even when the pointer has not moved,
		/// so it is never Stationary.
		/// </summary>
		public static Touch[] touches => held || up
			? new[] { new Touch { position = mousePosition, phase = down ? TouchPhase.Began : up ? TouchPhase.Ended : TouchPhase.Moved } }
			: new Touch[0];
		public static int touchCount => touches.Length;

		internal static void EndFrame()
		{
			down = up = false;
			keys.Clear();
		}

		internal static void Clear()
		{
			EndFrame();
			held = false;
			acceleration = Vector3.zero;
		}
	}
}
