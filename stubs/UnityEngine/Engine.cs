// Stand-in for the Unity engine's player loop and services: the host's Engine class (frame step, scenes, prefabs,
// input), lifecycle messages, Invoke, coroutines, Instantiate, Time, Input, KeyCode, Screen, Application, Debug,
// PlayerPrefs, Resources and SceneManager.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Engine
	{
		// ---- the host's hooks ----
		public static bool QuitRequested;
		public static Vector3 MousePosition;
		public static bool MouseButton;
		public static HashSet<KeyCode> Keys = new HashSet<KeyCode>();
		public static float Scroll;
		public static int ScreenWidth = 1280, ScreenHeight = 720;
		static string resourcesPath;
		public static string ResourcesPath
		{
			get { return resourcesPath ?? Path.Combine(AppContext.BaseDirectory, "Resources"); }
			set { resourcesPath = value; }
		}
		public static IEnumerable<GameObject> SceneObjects { get { return objects.Where(o => !o.destroyed).ToArray(); } }

		// ---- state ----
		internal static List<GameObject> objects = new List<GameObject>();        // scene objects, creation order
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>(); // scene behaviours, creation order
		internal static List<InvokeEntry> invokes = new List<InvokeEntry>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		static List<KeyValuePair<Object, double>> toDestroy = new List<KeyValuePair<Object, double>>();
		static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		internal static List<PendingLoad> pendingLoads = new List<PendingLoad>();
		internal static Scene activeScene;
		internal static double time;
		internal static int frame;
		internal static float timeScale = 1f;
		internal static bool prevMouse, curMouse;
		internal static HashSet<KeyCode> prevKeys = new HashSet<KeyCode>(), curKeys = new HashSet<KeyCode>();
		static GameObject mouseTarget;
		[ThreadStatic] internal static GameObject constructing;

		internal class InvokeEntry { public MonoBehaviour target; public string method; public double due; }
		internal class PendingLoad { public string name; public LoadSceneMode mode; public AsyncOperation op; }

		public static void RegisterScene(string name, Action build)
		{
			scenes[name] = build;
		}

		// The root arrives inactive; it leaves the scene as an asset and is marked active for its copies.
		public static void RegisterPrefab(string path, GameObject root)
		{
			MarkAsset(root);
			root.activeSelfFlag = true;
			prefabs[path] = root;
		}
		static void MarkAsset(GameObject go)
		{
			go.isAsset = true;
			objects.Remove(go);
			foreach (Component c in go.components) if (c is MonoBehaviour mb) behaviours.Remove(mb);
			foreach (Transform t in go.transform.kids) MarkAsset(t.go);
		}

		public static void LoadScene(string name)
		{
			if (!SceneExists(name)) return;
			FlushDestroys(false);
			DoLoad(name, LoadSceneMode.Single);
		}

		public static void Reset()
		{
			foreach (GameObject go in objects) MarkDestroyed(go);
			objects.Clear();
			behaviours.Clear();
			invokes.Clear();
			coroutines.Clear();
			toDestroy.Clear();
			pendingLoads.Clear();
			Keys.Clear();
			prevKeys.Clear();
			curKeys.Clear();
			MouseButton = prevMouse = curMouse = false;
			MousePosition = Vector3.zero;
			Scroll = 0;
			mouseTarget = null;
			SceneManager.ClearHandlers();
			activeScene = default(Scene);
			timeScale = 1f;
			time = 0;
			QuitRequested = false;
		}
		static void MarkDestroyed(GameObject go)
		{
			go.destroyed = true;
			foreach (Component c in go.components)
			{
				c.destroyed = true;
				if (c is MonoBehaviour mb) mb.live = false;
			}
			foreach (Transform t in go.transform.kids) MarkDestroyed(t.go);
		}

		// One frame of 1/60 s game time.
		public static void Step()
		{
			frame++;
			// Each step adds exactly 1/60 s times timeScale, however long the step really takes,
			// and Time.deltaTime gives the same amount. Unity measures real frame time instead.
			time += timeScale / 60.0;
			prevMouse = curMouse;
			curMouse = MouseButton;
			prevKeys = curKeys;
			curKeys = new HashSet<KeyCode>(Keys);

			foreach (MonoBehaviour mb in behaviours.ToArray())
			{
				// Start runs in the order the behaviours were created. Unity does not promise that
				// order unless a script execution order is set.
				if (mb.destroyed || !mb.live || mb.started) continue;
				mb.started = true;
				Call(mb, "Start");
			}
			// Only Start and Update are called per step here: FixedUpdate and LateUpdate never
			// run. Unity calls LateUpdate every frame and FixedUpdate on its fixed timestep.
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (!mb.destroyed && mb.live && mb.started) Call(mb, "Update");

			// Mouse messages are sent after every Update in the step, while Unity sends its
			// OnMouse messages before Update.
			MouseEvents();
			RunInvokes();
			RunCoroutines();
			FlushDestroys(false);

			if (pendingLoads.Count > 0)
			{
				PendingLoad p = pendingLoads[0];
				if (p.op == null || p.op.allowSceneActivation)
				{
					pendingLoads.RemoveAt(0);
					DoLoad(p.name, p.mode);
					if (p.op != null)
					{
						p.op.progress = 1f;
						p.op.isDone = true;
					}
				}
			}
		}

		// ---- scenes ----
		internal static bool SceneExists(string name)
		{
			if (name != null && scenes.ContainsKey(name)) return true;
			Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
			return false;
		}

		static void DoLoad(string name, LoadSceneMode mode)
		{
			if (mode == LoadSceneMode.Single)
			{
				// sceneUnloaded fires here before the old scene's objects are destroyed. In Unity
				// it fires after they are gone.
				if (!string.IsNullOrEmpty(activeScene.name)) SceneManager.FireUnloaded(activeScene);
				FlushDestroys(false);
				foreach (GameObject go in objects.ToArray())
					if (!go.destroyed && go.transform.par == null && !go.keep) DestroyNow(go);
				activeScene = new Scene(name);
			}
			scenes[name]();
		}

		// ---- lifecycle ----
		internal static Component Create(Type type, GameObject go)
		{
			constructing = go;
			Component c;
			try { c = (Component)CreateRaw(type); }
			finally { constructing = null; }
			c.go = go;
			go.components.Add(c);
			if (c is MonoBehaviour mb && !go.isAsset) behaviours.Add(mb);
			return c;
		}

		static object CreateRaw(Type type)
		{
			if (type.IsValueType || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
				return Activator.CreateInstance(type, true);
			return RuntimeHelpers.GetUninitializedObject(type);
		}

		internal static void MakeRect(GameObject go)
		{
			Transform old = go.transform;
			RectTransform r = new RectTransform();
			r.go = go;
			r.lp = old.lp;
			r.lr = old.lr;
			r.ls = old.ls;
			r.par = old.par;
			r.kids = old.kids;
			if (r.par != null) r.par.kids[r.par.kids.IndexOf(old)] = r;
			foreach (Transform k in r.kids) k.par = r;
			go.components[0] = r;
			old.destroyed = true;
		}

		internal static void Activate(MonoBehaviour mb)
		{
			if (mb.destroyed || mb.go.isAsset || !mb.go.activeInHierarchy) return;
			if (!mb.awoken)
			{
				mb.awoken = true;
				Call(mb, "Awake");
			}
			if (mb.enabledFlag && !mb.live && !mb.destroyed && mb.go.activeInHierarchy)
			{
				mb.live = true;
				Call(mb, "OnEnable");
			}
		}

		internal static void Deactivate(MonoBehaviour mb)
		{
			if (!mb.live) return;
			mb.live = false;
			Call(mb, "OnDisable");
		}

		internal static void ActiveChanged(GameObject go, bool was)
		{
			if (go.isAsset) return;
			bool now = go.activeInHierarchy;
			if (!was && now) Wake(go);
			else if (was && !now) Sleep(go);
		}
		static void Wake(GameObject go)
		{
			if (!go.activeInHierarchy) return;
			foreach (Component c in go.components.ToArray()) if (c is MonoBehaviour mb) Activate(mb);
			foreach (Transform t in go.transform.kids.ToArray()) Wake(t.go);
		}
		static void Sleep(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
			{
				if (c is MonoBehaviour mb)
				{
					StopCoroutines(mb);
					Deactivate(mb);
				}
			}
			foreach (Transform t in go.transform.kids.ToArray()) Sleep(t.go);
		}

		// ---- calling scripts ----
		static Dictionary<string, MethodInfo[]> methodCache = new Dictionary<string, MethodInfo[]>();

		// Methods of that name with at most one parameter, any access, most derived first; engine classes excluded.
		static MethodInfo[] Methods(Type type, string name)
		{
			string key = type.AssemblyQualifiedName + "|" + name;
			if (methodCache.TryGetValue(key, out MethodInfo[] found)) return found;
			List<MethodInfo> list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && !typeof(Transform).IsAssignableFrom(t) && t != typeof(Object); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition) list.Add(m);
			found = list.ToArray();
			methodCache[key] = found;
			return found;
		}
		static MethodInfo NoArgMethod(Type type, string name)
		{
			foreach (MethodInfo m in Methods(type, name)) if (m.GetParameters().Length == 0) return m;
			return null;
		}

		internal static void Call(Component target, string name)
		{
			MethodInfo m = NoArgMethod(target.GetType(), name);
			if (m != null) Run(target, m, null);
		}

		static void Run(Component target, MethodInfo m, object[] args)
		{
			object r;
			try { r = m.Invoke(target, args); }
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
				return;
			}
			if (r is IEnumerator routine && target is MonoBehaviour mb) StartCoroutine(mb, routine);
		}

		internal static void Send(GameObject go, string name, object value, bool hasValue, SendMessageOptions options)
		{
			bool received = false;
			foreach (Component c in go.components.ToArray())
			{
				if (c.destroyed) continue;
				MethodInfo[] ms = Methods(c.GetType(), name);
				if (ms.Length == 0) continue;
				MethodInfo m = null;
				foreach (MethodInfo x in ms)
				{
					ParameterInfo[] ps = x.GetParameters();
					bool fits = hasValue ? ps.Length == 1 && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value)) : ps.Length == 0;
					if (fits) { m = x; break; }
				}
				if (m == null) m = ms[0];
				received = true;
				object[] args = null;
				if (m.GetParameters().Length == 1)
				{
					Type pt = m.GetParameters()[0].ParameterType;
					args = new object[] { hasValue ? value : (pt.IsValueType ? Activator.CreateInstance(pt) : null) };
				}
				Run(c, m, args);
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + name + " has no receiver!");
		}

		// ---- Invoke ----
		internal static void AddInvoke(MonoBehaviour mb, string name, float delay)
		{
			if (NoArgMethod(mb.GetType(), name) == null)
			{
				Debug.LogError("Trying to Invoke method: " + mb.GetType().Name + "." + name + " couldn't be called.");
				return;
			}
			invokes.Add(new InvokeEntry { target = mb, method = name, due = time + delay });
		}

		static void RunInvokes()
		{
			List<InvokeEntry> due = invokes.Where(i => i.due <= time + 1e-6).OrderBy(i => i.due).ToList();
			foreach (InvokeEntry e in due)
			{
				if (!invokes.Remove(e)) continue; // cancelled meanwhile
				if (e.target.destroyed) continue;
				Call(e.target, e.method);
			}
		}

		// ---- coroutines ----
		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
		{
			if (routine == null) return null;
			if (!mb.go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + mb.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine();
			co.owner = mb;
			co.stack.Push(routine);
			coroutines.Add(co);
			Advance(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour mb)
		{
			foreach (Coroutine c in coroutines) if (c.owner == mb) c.done = true;
		}

		static Dictionary<Type, PropertyInfo> isDoneProps = new Dictionary<Type, PropertyInfo>();
		static PropertyInfo IsDoneProperty(object o)
		{
			Type t = o.GetType();
			if (!isDoneProps.TryGetValue(t, out PropertyInfo p))
			{
				p = t.GetProperty("isDone", BindingFlags.Instance | BindingFlags.Public);
				if (p != null && p.PropertyType != typeof(bool)) p = null;
				isDoneProps[t] = p;
			}
			return p;
		}

		// Runs the routine up to its next yield.
		static void Advance(Coroutine co)
		{
			while (!co.done)
			{
				IEnumerator top = co.stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e)
				{
					Debug.LogException(e);
					co.done = true;
					return;
				}
				if (co.done) return;
				if (!moved)
				{
					co.stack.Pop();
					if (co.stack.Count == 0) co.done = true;
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator nested && !(y is YieldInstruction) && IsDoneProperty(y) == null)
				{
					co.stack.Push(nested);
					continue;
				}
				co.wait = y;
				co.frame = frame;
				return;
			}
		}

		// yield null: next frame; a Coroutine: when it ends; anything with isDone (WWW, AsyncOperation): when true.
		static bool Ready(Coroutine co)
		{
			if (frame <= co.frame) return false;
			object y = co.wait;
			if (y == null) return true;
			if (y is Coroutine c) return c.done;
			PropertyInfo p = IsDoneProperty(y);
			return p == null || (bool)p.GetValue(y);
		}

		static void RunCoroutines()
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done) continue;
				if (co.owner.destroyed || !co.owner.go.activeInHierarchy)
				{
					co.done = true;
					continue;
				}
				if (Ready(co)) Advance(co);
			}
			coroutines.RemoveAll(c => c.done);
		}

		// ---- mouse messages ----
		static void MouseEvents()
		{
			// Only OnMouseDown, OnMouseDrag and OnMouseUp are sent. Unity also sends OnMouseEnter,
			// OnMouseOver, OnMouseExit and OnMouseUpAsButton.
			if (curMouse && !prevMouse)
			{
				mouseTarget = ObjectUnderMouse();
				if (mouseTarget != null) SendMouse(mouseTarget, "OnMouseDown");
			}
			else if (curMouse && prevMouse)
			{
				if (mouseTarget != null) SendMouse(mouseTarget, "OnMouseDrag");
			}
			else if (!curMouse && prevMouse)
			{
				if (mouseTarget != null) SendMouse(mouseTarget, "OnMouseUp");
				mouseTarget = null;
			}
		}
		static GameObject ObjectUnderMouse()
		{
			Camera cam = Camera.main;
			if (cam == null) return null;
			RaycastHit2D hit = Physics2D.GetRayIntersection(cam.ScreenPointToRay(Input.mousePosition));
			return hit.collider != null ? hit.collider.gameObject : null;
		}
		static void SendMouse(GameObject go, string name)
		{
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour mb && !mb.destroyed && mb.live) Call(mb, name);
		}

		// ---- destroy ----
		internal static void QueueDestroy(Object obj, float delay)
		{
			if (obj == null) return;
			toDestroy.Add(new KeyValuePair<Object, double>(obj, time + delay));
		}

		static void FlushDestroys(bool all)
		{
			while (true)
			{
				int i = toDestroy.FindIndex(p => all || p.Value <= time + 1e-6);
				if (i < 0) return;
				Object o = toDestroy[i].Key;
				toDestroy.RemoveAt(i);
				DestroyNow(o);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj == null) return;
			if (obj is GameObject go)
			{
				if (go.isAsset) return;
				if (go.activeInHierarchy) Sleep(go);
				SendDestroy(go);
				if (go.transform.par != null) go.transform.par.kids.Remove(go.transform);
				MarkDestroyed(go);
			}
			else if (obj is Transform)
			{
				Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
				return;
			}
			else if (obj is Component c)
			{
				if (c.go.isAsset) return;
				if (c is MonoBehaviour mb)
				{
					StopCoroutines(mb);
					Deactivate(mb);
					if (mb.awoken) Call(mb, "OnDestroy");
				}
				c.go.components.Remove(c);
				c.destroyed = true;
			}
			else obj.destroyed = true;
			objects.RemoveAll(o => o.destroyed);
			behaviours.RemoveAll(b => b.destroyed);
			invokes.RemoveAll(e => e.target.destroyed);
		}
		static void SendDestroy(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
			{
				if (c is MonoBehaviour mb)
				{
					StopCoroutines(mb);
					if (mb.awoken) Call(mb, "OnDestroy");
				}
			}
			foreach (Transform t in go.transform.kids.ToArray()) SendDestroy(t.go);
		}

		// ---- Instantiate ----
		internal static Object Clone(Object original, bool hasPose, Vector3 position, Quaternion rotation)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject src = original as GameObject ?? (original as Component)?.go;
			if (src == null)
			{
				Object copy = (Object)CreateRaw(original.GetType());
				map[original] = copy;
				CopyFields(original, copy, original.GetType(), map);
				copy.name = original.name + "(Clone)";
				return copy;
			}

			List<Component> pairs = new List<Component>();
			GameObject root = CloneTree(src, map, pairs);
			root.name = src.name + "(Clone)";
			foreach (Component c in pairs) CopyFields(c, map[c], c.GetType(), map);

			Transform rt = root.transform;
			if (hasPose)
			{
				rt.position = position;
				rt.rotation = rotation;
			}
			if (root.activeInHierarchy) Wake(root);
			return original is GameObject ? root : (Object)map[original];
		}

		static GameObject CloneTree(GameObject src, Dictionary<object, object> map, List<Component> pairs)
		{
			GameObject go = new GameObject(src.name, src.transform is RectTransform);
			go.tag = src.tag;
			go.activeSelfFlag = src.activeSelfFlag;
			map[src] = go;
			Transform st = src.transform, t = go.transform;
			map[st] = t;
			t.lp = st.lp;
			t.lr = st.lr;
			t.ls = st.ls;
			foreach (Component c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component n = Create(c.GetType(), go);
				if (c is Behaviour b) ((Behaviour)n).enabledFlag = b.enabledFlag;
				map[c] = n;
				pairs.Add(c);
			}
			foreach (Transform k in st.kids)
			{
				GameObject child = CloneTree(k.go, map, pairs);
				child.transform.par = t;
				t.kids.Add(child.transform);
			}
			return go;
		}

		static bool IsEngineBase(Type t)
		{
			return t == null || t == typeof(object) || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(Transform);
		}

		// Every instance field of every access level, base classes included; delegates and events are left out.
		static void CopyFields(object src, object dst, Type type, Dictionary<object, object> map)
		{
			// Unity copies only serialized fields (public or marked SerializeField) into a clone
			// and leaves the rest as the constructor sets them. Here every field is copied,
			// private ones too. Lists, one-dimensional arrays, and Serializable or engine-assembly
			// objects are copied deep. Any other object, such as a dictionary, ends up shared by
			// the original and the copy.
			for (Type t = type; !IsEngineBase(t); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsLiteral || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					f.SetValue(dst, CopyValue(f.GetValue(src), map));
				}
			}
		}

		static object CopyValue(object v, Dictionary<object, object> map)
		{
			if (v == null || v is Delegate) return null;
			object r;
			if (v is Object uo) return map.TryGetValue(uo, out r) ? r : uo;
			Type t = v.GetType();
			if (t.IsValueType || v is string) return v;
			if (map.TryGetValue(v, out r)) return r;
			if (t.IsArray)
			{
				Array a = (Array)v;
				Type et = t.GetElementType();
				if (t.GetArrayRank() != 1 || (et.IsValueType && !DeepType(et))) { r = a.Clone(); map[v] = r; return r; }
				Array n = Array.CreateInstance(et, a.Length);
				map[v] = n;
				for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map), i);
				return n;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList n = (IList)Activator.CreateInstance(t);
				map[v] = n;
				foreach (object e in (IList)v) if (!(e is Delegate)) n.Add(CopyValue(e, map));
				return n;
			}
			if (DeepType(t))
			{
				object n = CreateRaw(t);
				map[v] = n;
				CopyFields(v, n, t, map);
				return n;
			}
			return v;
		}

		// [Serializable] classes of the game and the engine's own helper classes are copied, not shared.
		static bool DeepType(Type t)
		{
			if (t.IsValueType) return false;
			if (t.Assembly == typeof(Object).Assembly) return true;
			return t.IsDefined(typeof(SerializableAttribute), false) && !(t.Namespace ?? "").StartsWith("System");
		}
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object wait;
		internal int frame;
		internal bool done;
	}

	public class AsyncOperation : YieldInstruction
	{
		public float progress { get; internal set; }
		public bool isDone { get; internal set; }
		public bool allowSceneActivation { get; set; } = true;
	}

	public static class Time
	{
		public static float deltaTime { get { return Engine.timeScale / 60f; } }
		public static float timeScale { get { return Engine.timeScale; } set { Engine.timeScale = value; } }
	}

	public static class Input
	{
		public static Vector3 mousePosition { get { return Engine.MousePosition; } }
		/// <summary>
		/// Only button 0 is tracked here, so buttons 1 and 2 always read false, unlike in Unity.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && Engine.MouseButton; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && Engine.curMouse && !Engine.prevMouse; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && !Engine.curMouse && Engine.prevMouse; }
		public static bool GetKey(KeyCode key) { return Engine.Keys.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return Engine.curKeys.Contains(key) && !Engine.prevKeys.Contains(key); }
		/// <summary>
		/// Every axis but the scroll wheel reads 0 here. Unity also reads the configured axes such
		/// as Horizontal and throws for a name that is not set up.
		/// </summary>
		public static float GetAxis(string axisName) { return axisName == "Mouse ScrollWheel" ? Engine.Scroll : 0f; }
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Comma = 44, Minus = 45, Period = 46, Slash = 47,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127, KeypadEnter = 271,
		UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
		Insert = 277, Home = 278, End = 279, PageUp = 280, PageDown = 281,
		RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306, RightAlt = 307, LeftAlt = 308,
		RightCommand = 309, LeftCommand = 310,
		Mouse0 = 323, Mouse1 = 324, Mouse2 = 325
	}

	public struct Resolution
	{
		public int width;
		public int height;
	}

	public static class Screen
	{
		/// <summary>
		/// Gives the host's ScreenWidth and ScreenHeight, 1280 by 720 unless changed. Unity reports
		/// the monitor's current mode.
		/// </summary>
		public static Resolution currentResolution { get { return new Resolution { width = Engine.ScreenWidth, height = Engine.ScreenHeight }; } }
	}

	public static class Application
	{
		// LEVELS_DATA_PATH when set, else ~/.local/share/level-editor; created on access.
		public static string persistentDataPath
		{
			get
			{
				string p = Environment.GetEnvironmentVariable("LEVELS_DATA_PATH");
				if (string.IsNullOrEmpty(p))
					p = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "level-editor");
				Directory.CreateDirectory(p);
				return p;
			}
		}
		/// <summary>
		/// Only sets QuitRequested; nothing in this stub stops stepping, whereas Unity closes the
		/// player.
		/// </summary>
		public static void Quit() { Engine.QuitRequested = true; }
	}

	public static class Debug
	{
		static string Text(object message) { return message == null ? "Null" : message.ToString(); }
		public static void Log(object message) { Console.WriteLine(Text(message)); }
		/// <summary>
		/// Errors print to standard output exactly like Log, with no error level or stack trace,
		/// unlike in Unity's console.
		/// </summary>
		public static void LogError(object message) { Console.WriteLine(Text(message)); }
		// The exception's line goes to standard output, its stack trace to standard error.
		public static void LogException(Exception e)
		{
			Console.WriteLine(e.GetType().Name + ": " + e.Message);
			Console.Error.WriteLine(e.ToString());
		}
	}

	// Kept in the file "prefs" under persistentDataPath, read and written on every call.
	public static class PlayerPrefs
	{
		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "prefs"); } }
		static Dictionary<string, string> Load()
		{
			string p = FilePath;
			if (!File.Exists(p)) return new Dictionary<string, string>();
			try { return JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(p)) ?? new Dictionary<string, string>(); }
			catch (JsonException) { return new Dictionary<string, string>(); }
		}
		static void Put(string key, string value)
		{
			Dictionary<string, string> d = Load();
			d[key] = value;
			// Each set goes straight to the file. Unity keeps changes in memory until
			// PlayerPrefs.Save or quit.
			File.WriteAllText(FilePath, JsonConvert.SerializeObject(d, Formatting.Indented));
		}
		static string Get(string key)
		{
			return Load().TryGetValue(key, out string v) && v.StartsWith("i:") ? v.Substring(2) : null;
		}
		static readonly System.Globalization.CultureInfo Inv = System.Globalization.CultureInfo.InvariantCulture;

		public static int GetInt(string key, int defaultValue = 0) { string v = Get(key); return v != null ? int.Parse(v, Inv) : defaultValue; }
		public static void SetInt(string key, int value) { Put(key, "i:" + value.ToString(Inv)); }
	}

	public static class Resources
	{
		public static Object Load(string path) { return Load(path, typeof(Object)); }

		// Registered prefabs first, else a Sprite (or its Texture2D) from ResourcesPath/<path>.png.
		public static Object Load(string path, Type systemTypeInstance)
		{
			Type type = systemTypeInstance ?? typeof(Object);
			if (Engine.prefabs.TryGetValue(path, out GameObject prefab) && type.IsAssignableFrom(typeof(GameObject))) return prefab;
			bool wantTexture = type == typeof(Texture2D) || type == typeof(Texture);
			if (!wantTexture && !type.IsAssignableFrom(typeof(Sprite))) return null;
			string file = Path.Combine(Engine.ResourcesPath, path + ".png");
			if (!File.Exists(file)) return null;
			Sprite s = LoadSprite(file);
			if (s == null) return null;
			return wantTexture ? (Object)s.texture : s;
		}

		static Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();
		static Sprite LoadSprite(string file)
		{
			if (sprites.TryGetValue(file, out Sprite s) && s != null) return s;
			Texture2D tex = new Texture2D(2, 2);
			if (!tex.LoadImage(File.ReadAllBytes(file))) return null;
			tex.name = Path.GetFileNameWithoutExtension(file);
			s = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
			s.name = tex.name;
			sprites[file] = s;
			return s;
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public struct Scene
	{
		string sceneName;

		internal Scene(string name) { sceneName = name; }

		public string name { get { return sceneName; } }
	}

	public static class SceneManager
	{
		public static event UnityAction<Scene> sceneUnloaded;

		internal static void ClearHandlers() { sceneUnloaded = null; }
		internal static void FireUnloaded(Scene s)
		{
			UnityAction<Scene> h = sceneUnloaded;
			if (h == null) return;
			foreach (UnityAction<Scene> one in h.GetInvocationList())
			{
				try { one(s); }
				catch (Exception e) { Debug.LogException(e); }
			}
		}

		public static Scene GetActiveScene() { return Engine.activeScene; }

		// Takes effect at the end of the frame.
		public static void LoadScene(string sceneName)
		{
			if (Engine.SceneExists(sceneName)) Engine.pendingLoads.Add(new Engine.PendingLoad { name = sceneName, mode = LoadSceneMode.Single });
		}

		// Progress is 0.9 at once; the load happens at the end of a frame once allowSceneActivation is true.
		public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }
		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
		{
			if (!Engine.SceneExists(sceneName)) return null;
			AsyncOperation op = new AsyncOperation();
			op.progress = 0.9f;
			Engine.pendingLoads.Add(new Engine.PendingLoad { name = sceneName, mode = mode, op = op });
			return op;
		}
	}
}
