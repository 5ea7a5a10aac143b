// Stand-in for the Unity player loop (no Unity type of this name) and for UnityEngine.Time.
// EngineLoop is the one class the host drives: Step(dt) runs one frame in Unity's order: time, input edges,
// scene and resource loads, Start, FixedUpdate (at fixed steps), Update, Invoke calls, coroutines, the
// stand-ins' own updates, LateUpdate, OnGUI, end-of-frame coroutines, then the Destroys of the frame.
// It also keeps the live objects, calls the scripts' messages by name (private ones too, cached per type),
// runs Awake/OnEnable/OnDisable/OnDestroy as objects come and go, and clones objects for Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class EngineLoop
	{
		internal const int AssetScene = -1;
		static readonly List<GameObject> s_Objects = new List<GameObject>();
		static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		static readonly List<InvokeCall> s_Invokes = new List<InvokeCall>();
		static readonly List<(Object obj, float at)> s_Destroys = new List<(Object, float)>();
		static readonly List<Component> s_Pending = new List<Component>();
		static readonly Dictionary<(Type, string, int), MethodInfo> s_Methods = new Dictionary<(Type, string, int), MethodInfo>();
		static int s_Suspend, s_BuildScene;

		class InvokeCall { public MonoBehaviour owner; public string method; public float at, rate; public bool dead; }
		enum Phase { Fixed, Update, EndOfFrame }

		#region Host API
		/// <summary>Raised before the OnGUI calls of a frame (the GUI stand-in starts a new record there).</summary>
		public static event Action BeforeGUI;
		/// <summary>Raised when a frame is over (after the Destroys).</summary>
		public static event Action FrameEnded;

		/// <summary>Registers a scene by name; its build index is the order of first registration (registering a name again
		/// replaces its builder in place). The builder creates the
		/// scene's objects; they belong to the scene and get Awake/OnEnable when it has run.</summary>
		public static void RegisterScene(string name, Action build) => SceneManager.Register(name, build);
		/// <summary>Registers what Resources.Load(path) returns; built once, on first load, as an asset (a prefab's
		/// objects are in no scene and run no messages; Instantiate makes live copies).</summary>
		public static void RegisterResource(string path, Func<Object> build) => Resources.Register(path, build);

		/// <summary>Runs one frame that advances the game clock by deltaTime (scaled by Time.timeScale).</summary>
		public static void Step(float deltaTime)
		{
			Time.BeginFrame(deltaTime);
			Input.BeginFrame();
			SceneManager.ProcessPending();
			Resources.ProcessPending();
			StartPending();
			for (int n = 0; Time.fixedTime + Time.fixedDeltaTime <= Time.time; n++)
			{
				if (n == 10) { Time.s_FixedTime = Time.time; break; }
				Time.BeginFixed();
				foreach (var c in LiveComponents()) c.EngineFixedUpdate();
				Broadcast("FixedUpdate");
				RunCoroutines(Phase.Fixed);
				Time.s_InFixed = false;
			}
			Broadcast("Update");
			RunInvokes();
			RunCoroutines(Phase.Update);
			// the stand-ins' updates call into the scripts (a timeline's stopped event, ...): an exception there is logged, as the engine does
			foreach (var c in LiveComponents())
			{
				try { c.EngineUpdate(); }
				catch (Exception ex) { Debug.LogException(ex); }
			}
			Broadcast("LateUpdate");
			BeforeGUI?.Invoke();
			// Each behaviour's OnGUI runs once per frame here; Unity calls OnGUI once per GUI
			// event, so at least twice in a frame (layout and repaint).
			Broadcast("OnGUI");
			RunCoroutines(Phase.EndOfFrame);
			ProcessDestroys();
			Input.EndFrame();
			FrameEnded?.Invoke();
		}

		/// <summary>Runs frames of the given step until the game clock has advanced by seconds.</summary>
		public static void Run(float seconds, float step = 1f / 60f)
		{
			for (float t = 0f; t < seconds - 1e-5f; t += step) Step(step);
		}

		/// <summary>Destroys every object and clears scenes, loads, time and input: a fresh player (for tests).</summary>
		public static void Reset()
		{
			foreach (var go in s_Objects.ToArray()) if (go.transform.parent == null) DestroyNow(go);
			s_Objects.Clear(); s_Behaviours.Clear(); s_Coroutines.Clear(); s_Invokes.Clear(); s_Destroys.Clear(); s_Pending.Clear();
			s_Suspend = 0; s_BuildScene = 0;
			SceneManager.ResetAll();
			Resources.ResetAll();
			Time.ResetAll();
			Input.ResetAll();
			Application.ResetQuit();
		}
		#endregion

		#region Registry and lookups
		internal static int SceneForNewObjects => s_BuildScene != 0 ? s_BuildScene : SceneManager.HandleForNewObjects();
		internal static bool InWorld(GameObject go) => go.transform.root.gameObject.m_Scene != AssetScene;
		internal static void Register(GameObject go) { s_Objects.Add(go); s_Version++; }
		/// <summary>Changes whenever an object or component is added or removed (lets the physics stand-in keep its collider list).</summary>
		internal static int s_Version;
		internal static IEnumerable<GameObject> WorldObjects() => s_Objects.ToArray().Where(g => !g.m_Destroyed && InWorld(g));
		internal static IEnumerable<GameObject> RootsOfScene(int handle) => WorldObjects().Where(g => g.transform.parent == null && g.m_Scene == handle);
		static IEnumerable<Component> LiveComponents() =>
			WorldObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.m_Components.ToArray())
				.Where(c => !c.m_Destroyed && (!(c is Behaviour b) || b.enabled));

		internal static IEnumerable<Object> FindAll(Type type, bool includeInactive)
		{
			foreach (var go in WorldObjects())
			{
				if (!includeInactive && !go.activeInHierarchy) continue;
				if (type == typeof(GameObject) || type == typeof(Object)) { yield return go; if (type == typeof(GameObject)) continue; }
				foreach (var c in go.Live.ToArray()) if (type.IsInstanceOfType(c)) yield return c;
			}
		}
		#endregion

		#region Messages
		internal static MethodInfo FindMethod(Type type, string name, int paramCount)
		{
			if (s_Methods.TryGetValue((type, name, paramCount), out var mi)) return mi;
			for (var t = type; mi == null && t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
				mi = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length == paramCount && !m.IsGenericMethodDefinition);
			return s_Methods[(type, name, paramCount)] = mi;
		}

		/// <summary>Calls a parameterless message by name; an IEnumerator result starts as a coroutine; an exception is
		/// logged and the loop goes on.</summary>
		internal static void SendMessage(Object target, string message)
		{
			var mi = FindMethod(target.GetType(), message, 0);
			if (mi == null) return;
			try
			{
				var r = mi.Invoke(target, null);
				if (r is IEnumerator e && target is MonoBehaviour mb) StartCoroutine(mb, e, message);
			}
			catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException ?? ex); }
		}

		static void Broadcast(string message)
		{
			foreach (var mb in s_Behaviours.ToArray())
				if (mb.m_Started && mb.isActiveAndEnabled && FindMethod(mb.GetType(), message, 0) != null) SendMessage(mb, message);
		}

		static void StartPending()
		{
			foreach (var mb in s_Behaviours.ToArray())
				if (!mb.m_Started && mb.m_Awoken && mb.isActiveAndEnabled) { mb.m_Started = true; SendMessage(mb, "Start"); }
		}
		#endregion

		#region Lifecycle
		internal static void Suspend() => s_Suspend++;
		internal static void Resume()
		{
			if (--s_Suspend > 0) return;
			var list = s_Pending.ToArray();
			s_Pending.Clear();
			foreach (var c in list) if (c is MonoBehaviour mb) TryAwake(mb);
		}
		/// <summary>Runs build with new objects placed in the scene of the given handle, and messages held back until it ends.</summary>
		internal static void Build(int sceneHandle, Action build)
		{
			int prev = s_BuildScene;
			s_BuildScene = sceneHandle;
			Suspend();
			try { build(); }
			catch (Exception e) { Debug.LogException(e); }
			finally { s_BuildScene = prev; Resume(); }
		}

		internal static void OnComponentAdded(Component c)
		{
			if (!(c is MonoBehaviour mb)) return;
			s_Behaviours.Add(mb);
			if (s_Suspend > 0) s_Pending.Add(mb); else TryAwake(mb);
		}

		static void TryAwake(MonoBehaviour mb)
		{
			if (mb.m_Awoken || mb.m_Destroyed || !InWorld(mb.gameObject) || !mb.gameObject.activeInHierarchy) return;
			mb.m_Awoken = true;
			SendMessage(mb, "Awake");
			if (mb.enabled && !mb.m_Destroyed && mb.gameObject.activeInHierarchy) DoEnable(mb);
		}
		static void DoEnable(MonoBehaviour mb) { if (mb.m_EnableCalled) return; mb.m_EnableCalled = true; SendMessage(mb, "OnEnable"); }
		static void DoDisable(MonoBehaviour mb) { if (!mb.m_EnableCalled) return; mb.m_EnableCalled = false; SendMessage(mb, "OnDisable"); }

		internal static void OnEnabledChanged(Behaviour b)
		{
			if (!(b is MonoBehaviour mb) || !mb.m_Awoken) return;
			if (mb.enabled && mb.gameObject.activeInHierarchy) DoEnable(mb); else DoDisable(mb);
		}

		internal static void OnActiveChanged(GameObject go, bool nowActive)
		{
			if (s_Suspend > 0 || !InWorld(go)) return;
			foreach (var mb in ActiveSubtree(go).SelectMany(g => g.Live.OfType<MonoBehaviour>()).ToArray())
			{
				if (nowActive) { if (!mb.m_Awoken) TryAwake(mb); else if (mb.enabled) DoEnable(mb); }
				else { DoDisable(mb); StopCoroutines(mb, c => true); }
			}
		}
		static IEnumerable<GameObject> ActiveSubtree(GameObject go)
		{
			yield return go;
			foreach (var c in go.transform.m_Children.ToArray())
				if (c.gameObject.m_ActiveSelf) foreach (var g in ActiveSubtree(c.gameObject)) yield return g;
		}
		static IEnumerable<GameObject> Subtree(GameObject go) =>
			new[] { go }.Concat(go.transform.m_Children.ToArray().SelectMany(c => Subtree(c.gameObject)));
		#endregion

		#region Destroy
		internal static void QueueDestroy(Object obj, float delay)
		{
			if (!Object.IsNull(obj)) s_Destroys.Add((obj, Time.time + Math.Max(0f, delay)));
		}

		static void ProcessDestroys()
		{
			var due = s_Destroys.Where(d => d.at <= Time.time).ToArray();
			s_Destroys.RemoveAll(d => d.at <= Time.time);
			foreach (var d in due) DestroyNow(d.obj);
			s_Objects.RemoveAll(g => g.m_Destroyed);
			s_Behaviours.RemoveAll(b => b.m_Destroyed);
			s_Invokes.RemoveAll(i => i.dead);
		}

		internal static void DestroyNow(Object obj)
		{
			if (Object.IsNull(obj)) return;
			if (obj is GameObject go)
			{
				var all = Subtree(go).ToArray();
				var behaviours = all.SelectMany(g => g.Live.OfType<MonoBehaviour>()).ToArray();
				foreach (var mb in behaviours) DoDisable(mb);
				foreach (var mb in behaviours) if (mb.m_Awoken) SendMessage(mb, "OnDestroy");
				foreach (var g in all)
				{
					foreach (var c in g.m_Components) { c.m_Destroyed = true; if (c is MonoBehaviour m) Forget(m); }
					g.m_Destroyed = true;
				}
				var parent = go.transform.m_Parent;
				if (parent != null) { parent.m_Children.Remove(go.transform); go.transform.m_Parent = null; }
			}
			else if (obj is Transform) Debug.LogError("Destroying the Transform component is not permitted. Destroy the GameObject instead.");
			else if (obj is Component c)
			{
				if (c is MonoBehaviour mb) { DoDisable(mb); if (mb.m_Awoken) SendMessage(mb, "OnDestroy"); Forget(mb); }
				c.m_Destroyed = true;
				c.gameObject?.m_Components.Remove(c); s_Version++;
			}
			else { SendMessage(obj, "OnDestroy"); obj.m_Destroyed = true; }
		}
		static void Forget(MonoBehaviour mb)
		{
			StopCoroutines(mb, c => true);
			CancelInvoke(mb, null);
		}
		#endregion

		#region Coroutines and Invoke
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null) { Debug.LogError("Coroutine couldn't be started: the routine is null"); return null; }
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError($"Coroutine couldn't be started because the the game object '{owner.name}' is inactive!");
				return null;
			}
			var co = new Coroutine { m_Owner = owner, m_Root = routine, m_MethodName = methodName };
			co.m_Stack.Push(routine);
			s_Coroutines.Add(co);
			Advance(co);
			return co;
		}

		static void Advance(Coroutine co)
		{
			co.m_LastFrame = Time.frameCount;
			co.m_Wait = null;
			while (!co.m_Done)
			{
				var top = co.m_Stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); co.m_Done = true; return; }
				if (co.m_Done) return;
				if (!moved) { co.m_Stack.Pop(); if (co.m_Stack.Count == 0) co.m_Done = true; continue; }
				var y = top.Current;
				if (y is IEnumerator nested && !(y is CustomYieldInstruction)) { co.m_Stack.Push(nested); continue; }
				co.m_Wait = y;
				if (y is WaitForSeconds w) co.m_ResumeAt = Time.time + w.m_Seconds;
				return;
			}
		}

		static bool Ready(Coroutine co, Phase phase)
		{
			if (co.m_Wait is WaitForFixedUpdate) return phase == Phase.Fixed;
			if (co.m_Wait is WaitForEndOfFrame) return phase == Phase.EndOfFrame;
			if (phase != Phase.Update || co.m_LastFrame == Time.frameCount) return false;
			switch (co.m_Wait)
			{
				case WaitForSeconds _: return Time.time >= co.m_ResumeAt;
				case CustomYieldInstruction c: return !c.keepWaiting;
				case AsyncOperation a: return a.isDone;
				case Coroutine c: return c.m_Done;
				default: return true;
			}
		}

		static void RunCoroutines(Phase phase)
		{
			foreach (var co in s_Coroutines.ToArray())
			{
				if (co.m_Done) continue;
				if (co.m_Owner.m_Destroyed || !co.m_Owner.gameObject.activeInHierarchy) { co.m_Done = true; continue; }
				bool ready;
				try { ready = Ready(co, phase); }
				catch (Exception e) { Debug.LogException(e); co.m_Done = true; continue; }
				if (ready) Advance(co);
			}
			s_Coroutines.RemoveAll(c => c.m_Done);
		}

		internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> match)
		{
			foreach (var co in s_Coroutines) if (co.m_Owner == (object)owner && match(co)) co.m_Done = true;
		}

		internal static void AddInvoke(MonoBehaviour owner, string method, float delay, float rate) =>
			s_Invokes.Add(new InvokeCall { owner = owner, method = method, at = Time.time + delay, rate = rate });
		internal static void CancelInvoke(MonoBehaviour owner, string method)
		{
			foreach (var i in s_Invokes) if (i.owner == (object)owner && (method == null || i.method == method)) i.dead = true;
		}
		internal static bool IsInvoking(MonoBehaviour owner, string method) =>
			s_Invokes.Any(i => !i.dead && i.owner == (object)owner && (method == null || i.method == method));

		static void RunInvokes()
		{
			foreach (var i in s_Invokes.ToArray())
			{
				if (i.dead || Time.time < i.at) continue;
				if (i.owner.m_Destroyed) { i.dead = true; continue; }
				if (i.rate > 0f) i.at += i.rate; else i.dead = true;
				if (FindMethod(i.owner.GetType(), i.method, 0) == null) Debug.LogError($"Trying to Invoke method: {i.owner.GetType().Name}.{i.method} couldn't be called.");
				else SendMessage(i.owner, i.method);
			}
		}
		#endregion

		#region Instantiate
		internal static Object Clone(Object original, Transform parent, bool worldStays, Action<Transform> place = null)
		{
			if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var srcGo = original as GameObject ?? (original as Component)?.gameObject;
			if (srcGo == null)
			{
				var copy = (Object)Activator.CreateInstance(original.GetType(), true);
				map[original] = copy;
				CopyFields(original, copy, map, 0);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Suspend();
			try
			{
				var pairs = new List<(Component src, Component dst)>();
				var root = CloneTree(srcGo, map, pairs);
				root.name = srcGo.name + "(Clone)";
				foreach (var (src, dst) in pairs) CopyFields(src, dst, map, 0);
				var st = srcGo.transform;
				if (worldStays || parent == null) { root.transform.position = st.position; root.transform.rotation = st.rotation; root.transform.localScale = st.lossyScale; }
				if (parent != null) root.transform.SetParent(parent, worldStays);
				place?.Invoke(root.transform);
				return (Object)map[original];
			}
			finally { Resume(); }
		}

		static GameObject CloneTree(GameObject src, Dictionary<object, object> map, List<(Component, Component)> pairs)
		{
			var go = new GameObject(src.name) { tag = src.tag, layer = src.layer, isStatic = src.isStatic };
			go.m_ActiveSelf = src.m_ActiveSelf;
			map[src] = go;
			foreach (var c in src.Live.ToArray())
			{
				var d = c is Transform ? go.AddComponent(c.GetType()) : AddRaw(go, c.GetType());
				map[c] = d;
				pairs.Add((c, d));
			}
			foreach (var child in src.transform.m_Children.ToArray())
				CloneTree(child.gameObject, map, pairs).transform.SetParent(go.transform, false);
			return go;
		}
		static Component AddRaw(GameObject go, Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c.m_GameObject = go;
			go.m_Components.Add(c); s_Version++;
			OnComponentAdded(c);
			return c;
		}

		static bool IsEngine(Type t) => t.Assembly == typeof(Object).Assembly;

		static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth)
		{
			for (var t = src.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
			{
				bool engine = IsEngine(t);
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsDefined(typeof(NonSerializedAttribute), false) || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					if (!engine && (f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField), true)) || !Serializable(f.FieldType))) continue;
					f.SetValue(dst, CopyValue(f.GetValue(src), map, depth, engine));
				}
			}
		}

		/// <summary>The field types Unity serializes (and so copies on Instantiate).</summary>
		static bool Serializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
			if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && Serializable(t.GetGenericArguments()[0]) || IsEngine(t) && t.IsDefined(typeof(SerializableAttribute), false);
			return t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t);
		}

		static object CopyValue(object v, Dictionary<object, object> map, int depth, bool engine)
		{
			// A null value stays null in the clone; Unity's Instantiate, going through its
			// serializer, fills a null field of a plain serializable class with a new instance and
			// a null array or list with an empty one.
			if (v == null) return null;
			if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
			if (v is Delegate d)
			{
				var parts = d.GetInvocationList().Select(p => p.Target != null && map.TryGetValue(p.Target, out var nt) ? Delegate.CreateDelegate(p.GetType(), nt, p.Method) : p);
				return Delegate.Combine(parts.ToArray());
			}
			var type = v.GetType();
			if (type.IsPrimitive || type.IsEnum || v is string || type.IsValueType || v is Type || v is MemberInfo) return v;
			if (depth > 10) return engine ? v : null;
			if (v is Array a)
			{
				var na = Array.CreateInstance(type.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map, depth + 1, engine), i);
				return na;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				var nl = (IList)Activator.CreateInstance(type);
				foreach (var e in (IList)v) nl.Add(CopyValue(e, map, depth + 1, engine));
				return nl;
			}
			if (v is IDictionary dict && type.GetConstructor(Type.EmptyTypes) != null)
			{
				var nd = (IDictionary)Activator.CreateInstance(type);
				foreach (DictionaryEntry e in dict) nd[e.Key] = CopyValue(e.Value, map, depth + 1, engine);
				return nd;
			}
			if (v is IEnumerable)
			{
				try { return Activator.CreateInstance(type, v); } catch (Exception) { return v; }
			}
			// A plain object reached twice is copied once and shared through map; Unity's
			// serializer gives each field its own copy, so a shared plain object becomes two
			// separate objects in the clone.
			if (map.TryGetValue(v, out var done)) return done;
			object copy;
			try { copy = Activator.CreateInstance(type, true); }
			catch (MissingMethodException) { copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type); }
			map[v] = copy;
			CopyFields(v, copy, map, depth + 1);
			return copy;
		}
		#endregion
	}

	/// <summary>The game clock; set by EngineLoop.Step. timeScale scales deltaTime and time; unscaled values follow the step.</summary>
	public static class Time
	{
		internal static float s_Time, s_DeltaTime, s_Unscaled, s_UnscaledDelta, s_FixedTime, s_RealTime;
		internal static bool s_InFixed;
		static int s_Frame;

		public static float time => s_InFixed ? s_FixedTime : s_Time;
		public static float deltaTime => s_InFixed ? fixedDeltaTime : s_DeltaTime;
		public static float unscaledTime => s_Unscaled;
		public static float unscaledDeltaTime => s_UnscaledDelta;
		public static float realtimeSinceStartup => s_RealTime;
		public static float fixedTime => s_FixedTime;
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float maximumDeltaTime { get; set; } = 1f / 3f;
		public static float timeScale { get; set; } = 1f;
		public static int frameCount => s_Frame;
		public static float timeSinceLevelLoad => s_Time - SceneManager.s_LevelLoadTime;

		internal static void BeginFrame(float dt)
		{
			s_Frame++;
			s_UnscaledDelta = dt;
			s_Unscaled += dt;
			// Advances only by the step sizes passed to Step, so it is simulated time rather than
			// real time; Unity's realtimeSinceStartup follows the wall clock.
			s_RealTime += dt;
			s_DeltaTime = Math.Min(dt, maximumDeltaTime) * timeScale;
			s_Time += s_DeltaTime;
		}
		internal static void BeginFixed() { s_FixedTime += fixedDeltaTime; s_InFixed = true; }
		internal static void ResetAll()
		{
			s_Time = s_DeltaTime = s_Unscaled = s_UnscaledDelta = s_FixedTime = s_RealTime = 0f;
			s_Frame = 0; s_InFixed = false; timeScale = 1f; fixedDeltaTime = 0.02f;
		}
	}
}
