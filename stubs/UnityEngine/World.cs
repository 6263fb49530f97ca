// Stand-in for what the Unity 4 player does behind the scripts: the scene's objects, the messages
// (Awake, OnEnable, Start, Update, OnGUI, OnDisable, OnDestroy), coroutines and deferred destroys.
// EngineHost is the one hook the host (the example, the tests) calls: it steps frames and sets
// what Unity would read from the device (screen, platform, mouse, keys, touches, network).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineHost
	{
		/// <summary>Steps one frame of deltaTime seconds.</summary>
		public static void Step(float deltaTime)
		{
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			// Moves with the stepped time here, while Unity's realtimeSinceStartup reads the real
			// clock and keeps running when frames stall.
			Time.realtimeSinceStartup += deltaTime;
			Time.frameCount++;
			World.RunFrame();
			Input.EndFrame();
		}

		/// <summary>Steps frames of deltaTime until seconds have passed.</summary>
		public static void Run(float seconds, float deltaTime = 0.02f)
		{
			for (float t = 0; t < seconds - 1e-4f; t += deltaTime) Step(deltaTime);
		}

		/// <summary>Destroys the whole world (OnDisable and OnDestroy run), forgets the time, the input, the level hooks and the loaded levels; PlayerPrefs are read again from disk.</summary>
		public static void Reset()
		{
			foreach (GameObject go in World.objects.ToArray()) {
				if (go.transform.parent != null || go.destroyed) continue;
				try {
					World.DestroyNow(go);
				} catch (Exception e) {
					Debug.LogWarning("Reset: " + e.Message);
				}
			}
			World.objects.Clear();
			World.pendingDestroys.Clear();
			World.ClearAnswers();
			Time.time = Time.deltaTime = Time.realtimeSinceStartup = 0;
			Time.frameCount = 0;
			Input.Reset();
			Application.levelHooks.Clear();
			Application.additiveLevels.Clear();
			Application.loadedLevel = 0;
			Application.platform = RuntimePlatform.WindowsPlayer;
			Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			Screen.width = 960; Screen.height = 640;
			PlayerPrefs.Reload();
			Gizmos.drawn.Clear();
			GUI.drawn.Clear();
		}

		public static void SetScreen(int width, int height) { Screen.width = width; Screen.height = height; }
		public static void SetPlatform(RuntimePlatform platform) { Application.platform = platform; }
		public static void SetReachability(NetworkReachability reachability) { Application.internetReachability = reachability; }
		public static void SetMouse(Vector3 position, bool buttonDown) { Input.SetMouse(position, buttonDown); }
		public static void PressKey(KeyCode key) { Input.Press(key); }
		public static void SetTouches(params Touch[] touches) { Input.touches = touches; }

		/// <summary>What the host does when a level is loaded: builds its objects.</summary>
		public static void RegisterLevel(int index, Action build) { Application.levelHooks[index] = build; }

		/// <summary>Unity's mouse messages to the object under the pointer: OnMouseDown, OnMouseUp, OnMouseEnter, OnMouseExit.</summary>
		public static void Mouse(GameObject target, string message) { target.SendMessage(message, null, SendMessageOptions.DontRequireReceiver); }

		/// <summary>Unity's OnApplicationPause / OnApplicationQuit to every object.</summary>
		public static void Broadcast(string message, object value = null)
		{
			foreach (GameObject go in World.objects.ToArray())
				if (go.activeInHierarchy) go.SendMessage(message, value, SendMessageOptions.DontRequireReceiver);
		}
	}

	internal static class World
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Object> pendingDestroys = new List<Object>();
		private static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

		internal static MethodInfo FindMethod(Type type, string name, int argCount)
		{
			var key = (type, name, argCount);
			if (methods.TryGetValue(key, out MethodInfo cached)) return cached;
			MethodInfo found = null;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length == argCount) { found = m; break; }
			methods[key] = found;
			return found;
		}

		/// <summary>Calls the method by name on a behaviour (with the value when it takes one); false when it has none.</summary>
		internal static bool Message(Component c, string name, object value = null)
		{
			MethodInfo m = FindMethod(c.GetType(), name, 1);
			object[] args = new object[] { value };
			if (m == null || (value != null && !m.GetParameters()[0].ParameterType.IsInstanceOfType(value))) {
				m = FindMethod(c.GetType(), name, 0);
				args = null;
			}
			if (m == null) return false;
			object result;
			try {
				result = m.Invoke(c, args);
			} catch (TargetInvocationException e) {
				Debug.LogError(e.InnerException);
				return true;
			}
			if (result is IEnumerator routine && c is MonoBehaviour mb) mb.StartCoroutine(routine);
			return true;
		}

		internal static void Wake(MonoBehaviour mb)
		{
			if (!mb.awoken) {
				mb.awoken = true;
				Message(mb, "Awake");
			}
			if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) Message(mb, "OnEnable");
		}

		internal static void Collect(GameObject go, List<GameObject> into)
		{
			into.Add(go);
			foreach (Transform child in go.transform.children.ToArray()) Collect(child.gameObject, into);
		}

		internal static void ActivationChanged(GameObject go, bool wasActive)
		{
			var all = new List<GameObject>();
			Collect(go, all);
			foreach (GameObject g in all) {
				bool before = g == go ? wasActive : wasActive && g.activeSelf;
				ActivationChangedSingle(g, before);
			}
		}

		internal static void ActivationChangedSingle(GameObject go, bool wasActive)
		{
			bool now = go.activeInHierarchy;
			if (now == wasActive) return;
			foreach (Component c in go.components.ToArray()) {
				if (!(c is MonoBehaviour mb)) continue;
				if (now) Wake(mb);
				else if (mb.awoken && mb.enabled) {
					foreach (Coroutine co in mb.coroutines.ToArray()) co.Stop();
					Message(mb, "OnDisable");
				}
			}
		}

		/// <summary>Runs an outside service's answer at the start of the next frame, as a device plugin answers.</summary>
		internal static void Later(Action answer) { answers.Add(answer); }
		internal static void ClearAnswers() { answers.Clear(); }

		private static readonly List<Action> answers = new List<Action>();

		internal static void RunFrame()
		{
			Action[] due = answers.ToArray();
			answers.Clear();
			foreach (Action a in due) a();
			List<MonoBehaviour> behaviours = Live();
			foreach (MonoBehaviour mb in behaviours)
				if (!mb.started && IsLive(mb)) { mb.started = true; Message(mb, "Start"); }
			foreach (MonoBehaviour mb in behaviours)
				if (mb.started && IsLive(mb)) Message(mb, "Update");
			// Coroutines come only from the Live() list, which skips disabled behaviours, so a
			// disabled script's coroutines pause here, while Unity keeps running them as long as
			// the object stays active.
			foreach (MonoBehaviour mb in behaviours)
				foreach (Coroutine co in mb.coroutines.ToArray())
					if (IsLive(mb) || co.owner.gameObject.activeInHierarchy) co.Tick();
			foreach (GameObject go in objects.ToArray())
				if (go.activeInHierarchy)
					foreach (Component c in go.components.ToArray())
						if (c is IEngineTick tick && (!(c is Behaviour b) || b.enabled)) tick.Tick(Time.deltaTime);
			// Sent once per frame with no event pass, while Unity may call OnGUI several times a
			// frame, once for each GUI event such as layout, repaint and input.
			foreach (MonoBehaviour mb in Live())
				if (mb.started && IsLive(mb)) Message(mb, "OnGUI");
			FlushDestroys();
		}

		private static bool IsLive(MonoBehaviour mb)
		{
			return !mb.destroyed && mb.enabled && mb.gameObject != null && mb.gameObject.activeInHierarchy;
		}

		private static List<MonoBehaviour> Live()
		{
			var list = new List<MonoBehaviour>();
			foreach (GameObject go in objects.ToArray())
				if (go.activeInHierarchy)
					foreach (Component c in go.components.ToArray())
						if (c is MonoBehaviour mb && mb.enabled) list.Add(mb);
			return list;
		}

		internal static void FlushDestroys()
		{
			while (pendingDestroys.Count > 0) {
				Object[] batch = pendingDestroys.ToArray();
				pendingDestroys.Clear();
				foreach (Object o in batch) DestroyNow(o);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject go) {
				var all = new List<GameObject>();
				Collect(go, all);
				go.transform.SetParentRaw(null);
				foreach (GameObject g in all) {
					foreach (Component c in g.components.ToArray()) {
						if (c is MonoBehaviour mb && mb.awoken) {
							if (mb.enabled && g.activeInHierarchy) Message(mb, "OnDisable");
							Message(mb, "OnDestroy");
						}
					}
				}
				foreach (GameObject g in all) {
					foreach (Component c in g.components) c.destroyed = true;
					g.destroyed = true;
					objects.Remove(g);
				}
			} else if (obj is Component c) {
				if (c is MonoBehaviour mb && mb.awoken) {
					if (mb.enabled && c.gameObject.activeInHierarchy) Message(mb, "OnDisable");
					Message(mb, "OnDestroy");
				}
				c.destroyed = true;
				c.gameObject?.components.Remove(c);
			} else {
				obj.destroyed = true;
			}
		}

		/// <summary>Destroys every object not kept by DontDestroyOnLoad (LoadLevel).</summary>
		internal static void UnloadLevel()
		{
			foreach (GameObject go in objects.ToArray())
				if (go.transform.parent == null && !go.keepOnLoad) DestroyNow(go);
		}

		// ---- Instantiate -------------------------------------------------------------------------

		internal static GameObject Clone(GameObject original, Dictionary<Object, Object> map)
		{
			map = map ?? new Dictionary<Object, Object>();
			var pairs = new List<(GameObject from, GameObject to)>();
			GameObject root = CloneShell(original, null, map, pairs);
			root.name = original.name + "(Clone)";
			root.transform.SetLocal(original.transform.position, original.transform.rotation, original.transform.localScale);
			foreach (var (from, to) in pairs)
				for (int i = 0; i < from.components.Count; i++)
					CopyFields(from.components[i], to.components[i], map);
			foreach (var (from, to) in pairs) {
				to.activeSelf = from.activeSelf;
			}
			foreach (var (from, to) in pairs)
				if (to.activeInHierarchy)
					foreach (Component c in to.components.ToArray())
						if (c is MonoBehaviour mb) Wake(mb);
			return root;
		}

		private static GameObject CloneShell(GameObject original, Transform parent, Dictionary<Object, Object> map, List<(GameObject, GameObject)> pairs)
		{
			GameObject copy = new GameObject(original.name);
			copy.activeSelf = false;
			copy.layer = original.layer;
			map[original] = copy;
			map[original.transform] = copy.transform;
			foreach (Component c in original.components) {
				if (c is Transform) continue;
				Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
				cc.owner = copy;
				copy.components.Add(cc);
				map[c] = cc;
			}
			if (parent != null) copy.transform.SetParentRaw(parent);
			copy.transform.SetLocal(original.transform.localPosition, original.transform.localRotation, original.transform.localScale);
			pairs.Add((original, copy));
			foreach (Transform child in original.transform.children) CloneShell(child.gameObject, copy.transform, map, pairs);
			return copy;
		}

		internal static Object CloneAsset(Object original)
		{
			Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
			CopyFields(original, copy, new Dictionary<Object, Object>());
			copy.name = original.name + "(Clone)";
			return copy;
		}

		private static void CopyFields(object from, object to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType) {
				if (t == typeof(Transform)) continue;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (typeof(Delegate).IsAssignableFrom(f.FieldType) || f.IsNotSerialized || f.IsInitOnly) continue;
					bool serialized = (f.IsPublic || f.IsDefined(typeof(SerializeField), false) || from is Object && t.Namespace == "UnityEngine")
						&& !f.Name.Contains("<");
					if (!serialized) continue;
					f.SetValue(to, CopyValue(f.GetValue(from), map));
				}
			}
			if (from is Behaviour b) ((Behaviour)to).enabled = b.enabled;
		}

		private static object CopyValue(object value, Dictionary<Object, Object> map)
		{
			// A null field stays null in the copy, while Unity's serializer gives a field of a
			// Serializable class type a new instance instead of null.
			if (value == null) return null;
			if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
			Type type = value.GetType();
			if (type.IsPrimitive || type.IsEnum || value is string || type.IsValueType) return value;
			if (value is Array array) {
				Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map), i);
				return copy;
			}
			// Any generic IList is rebuilt here, while Unity's serializer keeps only arrays and
			// List<T>, so other collection fields come back empty or null in a real clone.
			if (value is IList list && type.IsGenericType) {
				IList copy = (IList)Activator.CreateInstance(type);
				foreach (object item in list) copy.Add(CopyValue(item, map));
				return copy;
			}
			if (type.IsDefined(typeof(SerializableAttribute), false)) {
				object copy = Activator.CreateInstance(type, true);
				CopyFields(value, copy, map);
				return copy;
			}
			return value;
		}
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		private readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		private float resumeAt = -1;
		private Coroutine waitingFor;
		internal bool finished;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			stack.Push(routine);
		}

		internal void Stop()
		{
			finished = true;
			owner.coroutines.Remove(this);
		}

		internal void Tick()
		{
			if (finished) return;
			if (waitingFor != null && !waitingFor.finished) return;
			if (resumeAt >= 0 && Time.time < resumeAt - 1e-5f) return;
			Step();
		}

		internal void Step()
		{
			waitingFor = null;
			resumeAt = -1;
			while (!finished && stack.Count > 0) {
				IEnumerator top = stack.Peek();
				bool more;
				try {
					more = top.MoveNext();
				} catch (Exception e) {
					Debug.LogError(e);
					Stop();
					return;
				}
				if (!more) {
					stack.Pop();
					continue;
				}
				object y = top.Current;
				if (y is WaitForSeconds w) { resumeAt = Time.time + w.seconds; return; }
				if (y is Coroutine c) { waitingFor = c; return; }
				if (y is IEnumerator nested) { stack.Push(nested); continue; }
				// Any other yielded value waits one frame here; Unity holds WaitForEndOfFrame
				// until the end of the frame and WWW until the download is done.
				return;
			}
			if (stack.Count == 0) Stop();
		}
	}
}
