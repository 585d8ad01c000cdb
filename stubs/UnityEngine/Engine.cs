// Stand-in for the engine's player loop and scene loading, with the host-facing API that the example and the tests drive.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public const float FrameTime = 1f / 30f;
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static List<GameObject> objects = new List<GameObject>();
		static List<(Object obj, float at)> doomed = new List<(Object, float)>();
		static List<(MonoBehaviour owner, IEnumerator routine)> routines = new List<(MonoBehaviour, IEnumerator)>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static int building;
		static float fixedTime;
		static string nextScene;
		static int nextSceneDelay;
		static AsyncOperation nextSceneOperation;
		internal static bool quit;

		/// <summary>Everything the code printed, in order.</summary>
		public static readonly List<string> Printed = new List<string>();
		/// <summary>Exceptions thrown by scripts; the engine logs them and goes on.</summary>
		public static readonly List<string> Errors = new List<string>();
		/// <summary>Called for each printed line as it is printed.</summary>
		public static Action<string> Output = Console.WriteLine;
		/// <summary>What the GUI drew in the last frame.</summary>
		public static List<Drawn> Drawn = new List<Drawn>();
		public static bool QuitRequested { get { return quit; } }

		/// <summary>Forgets every object, scene, listener and input; stored values are read again from persistentDataPath.</summary>
		public static void Reset()
		{
			scenes.Clear(); objects.Clear(); doomed.Clear(); routines.Clear(); Printed.Clear(); Errors.Clear(); Drawn = new List<Drawn>();
			building = 0; fixedTime = 0; nextScene = null; quit = false;
			Time.timeScale = 1; Time.time = 0; Time.deltaTime = 0;
			Application.loadedLevelName = string.Empty;
			Input.current = new Touch[0]; Input.keysDown.Clear(); Input.axes.Clear(); Input.buttons.Clear(); Input.acceleration = Vector3.zero;
			GUI.click = null;
			Physics.Reset();
			Messenger.Reset();
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.Reload();
			SmartLocalization.LanguageManager.Reset();
		}

		public static void Scene(string name, Action build) { scenes[name] = build; }
		/// <summary>Loads the named scene now (the first scene of a run).</summary>
		public static void Load(string name) { LoadNow(name); }
		/// <summary>Keeps the object and its children out of the scene, as a prefab asset.</summary>
		public static GameObject Prefab(GameObject go)
		{
			foreach (GameObject g in Tree(go)) { g.prefab = true; objects.Remove(g); }
			return go;
		}

		// Input for the next frame.
		public static void Touches(params Touch[] touches) { Input.current = touches; }
		public static void Click(float x, float y) { GUI.click = new Vector2(x, y); }
		public static void Key(KeyCode key) { Input.keysDown.Add(key); }
		public static void Axis(string name, float value) { Input.axes[name] = value; }
		public static void Button(string name, bool down) { if (down) Input.buttons.Add(name); else Input.buttons.Remove(name); }
		public static void Tilt(float x) { Input.acceleration = new Vector3(x, 0, 0); }

		/// <summary>Runs whole frames for the given unscaled time.</summary>
		public static void Run(float seconds)
		{
			for (int i = 0; i < Math.Round(seconds / FrameTime) && !quit; i++) Step();
		}

		/// <summary>One frame: Start, FixedUpdate steps with physics, Update, coroutines, LateUpdate, OnGUI, then destroys and scene loads.</summary>
		public static void Step()
		{
			float dt = FrameTime * Time.timeScale;
			Time.time += dt;
			RunStarts();
			fixedTime += dt;
			while (fixedTime >= Time.fixedDeltaTime - 1e-6f)
			{
				fixedTime -= Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				CallAll("FixedUpdate");
				Physics.Step(Time.fixedDeltaTime);
				RunStarts();
			}
			Time.deltaTime = dt;
			CallAll("Update");
			// Each routine is stepped once per frame after Update, whatever it yielded: its
			// Current is never read, so unlike Unity a yield of WaitForSeconds or of another
			// coroutine waits just one frame.
			foreach (var r in routines.ToList())
				if (!r.owner.live || !Advance(r.owner, r.routine)) routines.Remove(r);
			CallAll("LateUpdate");
			GUI.drawn = new List<Drawn>();
			GUI.matrix = Matrix4x4.identity;
			// OnGUI is called once per frame here; Unity calls it several times a frame, once for
			// each GUI event such as layout, repaint and input.
			CallAll("OnGUI");
			foreach (GUITexture t in Live().OfType<GUITexture>().Where(t => t.enabled))
			{
				Rect r = t.screenRect;
				GUI.drawn.Add(new Drawn { kind = "GUITexture", rect = new Rect(r.x, Screen.height - r.y - r.height, r.width, r.height), style = t.gameObject.name, text = "" });
			}
			Drawn = GUI.drawn;
			GUI.click = null;
			Input.keysDown.Clear();
			foreach (var d in doomed.Where(d => d.at <= Time.time + 1e-6f).ToList())
			{
				doomed.Remove(d);
				Kill(d.obj);
			}
			if (nextScene != null && nextSceneDelay-- <= 0)
			{
				string name = nextScene;
				nextScene = null;
				LoadNow(name);
				if (nextSceneOperation != null) nextSceneOperation.isDone = true;
			}
		}

		internal static AsyncOperation RequestScene(string name, int delay)
		{
			nextScene = name;
			nextSceneDelay = delay;
			nextSceneOperation = new AsyncOperation();
			return nextSceneOperation;
		}

		static void LoadNow(string name)
		{
			Action build;
			if (!scenes.TryGetValue(name, out build)) { Print("Error: scene " + name + " is not registered"); return; }
			foreach (GameObject g in objects.Where(g => g.transform.parent == null).ToList()) Kill(g);
			objects.Clear(); doomed.Clear(); routines.Clear(); Physics.Reset();
			Application.loadedLevelName = name;
			building++;
			try { build(); }
			finally { building--; }
			foreach (GameObject g in objects.Where(g => g.transform.parent == null).ToList()) Refresh(g);
		}

		internal static void Print(string line)
		{
			Printed.Add(line);
			Output?.Invoke(line);
		}

		internal static void Add(GameObject go) { objects.Add(go); }
		internal static IEnumerable<GameObject> SceneObjects() { return objects.Where(g => !g.destroyed && !g.prefab); }
		static IEnumerable<GameObject> Tree(GameObject go) { return new[] { go }.Concat(go.transform.children.SelectMany(c => Tree(c.gameObject))); }
		static IEnumerable<Component> Live() { return SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.ToList()); }

		/// <summary>Brings each script of the object and its children to the state its activity asks for: Awake once, OnEnable, OnDisable.</summary>
		internal static void Refresh(GameObject go)
		{
			if (building > 0 || go.prefab) return;
			bool active = !go.destroyed && go.activeInHierarchy;
			foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
			{
				if (active && !mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
				bool live = active && mb.enabled && !mb.destroyed;
				if (live && !mb.live) { mb.live = true; Call(mb, "OnEnable"); }
				else if (!live && mb.live) { mb.live = false; Call(mb, "OnDisable"); }
			}
			foreach (Transform child in go.transform.children.ToList()) Refresh(child.gameObject);
		}

		static void RunStarts()
		{
			foreach (MonoBehaviour mb in Live().OfType<MonoBehaviour>().Where(m => m.live && !m.started).ToList())
				if (mb.live) { mb.started = true; Call(mb, "Start"); }
		}

		static void CallAll(string method)
		{
			foreach (MonoBehaviour mb in Live().OfType<MonoBehaviour>().ToList())
			{
				if (!mb.live || !mb.started) continue;
				Call(mb, method);
			}
		}

		internal static void SendMessage(GameObject go, string method, object arg)
		{
			foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().Where(m => m.live).ToList()) Call(mb, method, arg);
		}

		static MethodInfo Find(Type type, string name)
		{
			MethodInfo m;
			if (methods.TryGetValue((type, name), out m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name);
			return methods[(type, name)] = m;
		}

		static object Call(MonoBehaviour mb, string name, params object[] args)
		{
			MethodInfo m = Find(mb.GetType(), name);
			if (m == null) return null;
			try { return m.Invoke(mb, m.GetParameters().Length == 0 ? null : args); }
			catch (TargetInvocationException e) { Fail(mb.GetType().Name + "." + name, e.InnerException); }
			return null;
		}

		static void Fail(string where, Exception e)
		{
			string line = "Exception in " + where + ": " + e.GetType().Name + ": " + e.Message;
			Errors.Add(line + "\n" + e.StackTrace);
			Print(line);
		}

		internal static void StartCoroutine(MonoBehaviour mb, string name)
		{
			IEnumerator routine = Call(mb, name) as IEnumerator;
			if (routine != null && Advance(mb, routine)) routines.Add((mb, routine));
		}

		static bool Advance(MonoBehaviour mb, IEnumerator routine)
		{
			try { return routine.MoveNext(); }
			catch (Exception e) { Fail(mb.GetType().Name + " coroutine", e); return false; }
		}

		internal static void Destroy(Object obj, float t)
		{
			if (obj) doomed.Add((obj, Time.time + t));
		}

		/// <summary>
		/// Destroying calls OnDisable on live scripts but never OnDestroy, unlike Unity, where a
		/// destroyed script that has run Awake also gets OnDestroy.
		/// </summary>
		static void Kill(Object obj)
		{
			if (!obj) return;
			GameObject go = obj as GameObject;
			if (go == null)
			{
				Component c = (Component)obj;
				MonoBehaviour mb = c as MonoBehaviour;
				c.destroyed = true;
				if (mb != null && mb.live) { mb.live = false; Call(mb, "OnDisable"); }
				c.gameObject.components.Remove(c);
				return;
			}
			foreach (GameObject g in Tree(go).Reverse().ToList())
			{
				foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().Where(m => m.live).ToList()) { mb.live = false; Call(mb, "OnDisable"); }
				g.destroyed = true;
				foreach (Component c in g.components) c.destroyed = true;
				objects.Remove(g);
			}
			if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
		}

		/// <summary>Public GUIStyle fields left null get a style named after the field, as the engine's serializer never leaves them null.</summary>
		internal static void FillStyles(Component c)
		{
			foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
				if (f.FieldType == typeof(GUIStyle) && f.GetValue(c) == null) f.SetValue(c, new GUIStyle(f.Name));
		}

		/// <summary>Clones the whole hierarchy with every component; references into the original point into the clone.</summary>
		internal static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject src = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			building++;
			GameObject copy;
			try
			{
				copy = Clone(src, null, map);
				foreach (var pair in map.ToList())
					if (pair.Key is Component && !(pair.Key is Transform)) CopyFields((Component)pair.Key, (Component)pair.Value, map);
			}
			finally { building--; }
			copy.name = src.name + "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			Refresh(copy);
			return original is GameObject ? copy : map[original];
		}

		static GameObject Clone(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			var go = new GameObject(src.name) { tag = src.tag, active = src.active };
			map[src] = go;
			map[src.transform] = go.transform;
			if (parent != null) go.transform.parent = parent;
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localRotation = src.transform.localRotation;
			go.transform.localScale = src.transform.localScale;
			foreach (Component c in src.components.Where(c => !(c is Transform)))
			{
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				go.Attach(n);
				map[c] = n;
			}
			foreach (Transform child in src.transform.children) Clone(child.gameObject, go.transform, map);
			return go;
		}

		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			to.name = from.name;
			if (from is Behaviour) ((Behaviour)to).enabled = ((Behaviour)from).enabled;
			// Every instance field declared below MonoBehaviour is copied, private and
			// non-serialized ones too, and any value that is not an Object or an array of Objects
			// is shared by reference; Unity's Instantiate copies only serialized fields and gives
			// the clone its own copies of serialized lists and arrays.
			for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object v = f.GetValue(from);
					Object o = v as Object;
					Object mapped;
					if (!ReferenceEquals(o, null) && map.TryGetValue(o, out mapped)) v = mapped;
					else if (v is Array a && typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
					{
						Array n = (Array)a.Clone();
						for (int i = 0; i < n.Length; i++)
							if (n.GetValue(i) is Object e && map.TryGetValue(e, out mapped)) n.SetValue(mapped, i);
						v = n;
					}
					f.SetValue(to, v);
				}
		}
	}
}
