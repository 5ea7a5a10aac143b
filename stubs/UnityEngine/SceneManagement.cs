// Stand-in for UnityEngine.SceneManagement (Scene, SceneManager, LoadSceneMode, LoadSceneParameters) and
// UnityEngine.Resources. Here: scenes and resources come from builders the host registers by name/path
// (EngineLoop.RegisterScene / RegisterResource). Loads are queued and finish in later frames (async ones over a
// few frames with rising progress, halting at 0.9 while allowSceneActivation is false); a single-mode load
// unloads the other scenes except the DontDestroyOnLoad one; sceneLoaded fires after the new objects' Awake.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single = 0, Additive = 1 }
	public enum LocalPhysicsMode { None = 0, Physics2D = 1, Physics3D = 2 }

	public struct LoadSceneParameters
	{
		public LoadSceneMode loadSceneMode;
		public LocalPhysicsMode localPhysicsMode;
		public LoadSceneParameters(LoadSceneMode mode) { loadSceneMode = mode; localPhysicsMode = LocalPhysicsMode.None; }
	}

	public struct Scene
	{
		readonly int m_Handle;
		internal Scene(int handle) { m_Handle = handle; }
		internal SceneManager.SceneData Data => SceneManager.Get(m_Handle);

		public int handle => m_Handle;
		public string name => Data?.name;
		/// <summary>
		/// The path is built from the scene name in this stub, unlike Unity, which reports the path
		/// of the scene asset that was loaded.
		/// </summary>
		public string path => Data != null ? "Assets/Scenes/" + Data.name + ".unity" : null;
		public int buildIndex => Data?.buildIndex ?? -1;
		public bool isLoaded => Data?.isLoaded ?? false;
		public bool isDirty => false;
		public int rootCount => GetRootGameObjects().Length;
		public bool IsValid() => Data != null;
		public GameObject[] GetRootGameObjects() => EngineLoop.RootsOfScene(m_Handle).ToArray();

		public static bool operator ==(Scene a, Scene b) => a.m_Handle == b.m_Handle;
		public static bool operator !=(Scene a, Scene b) => a.m_Handle != b.m_Handle;
		public override bool Equals(object o) => o is Scene s && s.m_Handle == m_Handle;
		public override int GetHashCode() => m_Handle;
	}

	public static class SceneManager
	{
		internal class SceneData { public int handle, buildIndex; public string name; public bool isLoaded; }
		class Load { public string name; public LoadSceneMode mode; public AsyncOperation op; public int frames; public Scene unload; }

		internal const int DontDestroyHandle = -2;
		static readonly List<(string name, Action build)> s_Builders = new List<(string, Action)>();
		static readonly List<SceneData> s_Scenes = new List<SceneData>();
		static readonly SceneData s_DontDestroy = new SceneData { handle = DontDestroyHandle, buildIndex = -1, name = "DontDestroyOnLoad", isLoaded = true };
		static readonly List<Load> s_Queue = new List<Load>();
		static int s_NextHandle = 1, s_Active;
		internal static float s_LevelLoadTime;

		public static event Action<Scene, LoadSceneMode> sceneLoaded;
		public static event Action<Scene> sceneUnloaded;
		public static event Action<Scene, Scene> activeSceneChanged;

		#region Host side
		internal static void Register(string name, Action build)
		{
			int i = s_Builders.FindIndex(b => b.name == name);
			if (i >= 0) s_Builders[i] = (name, build); else s_Builders.Add((name, build));
		}
		internal static SceneData Get(int handle) => handle == DontDestroyHandle ? s_DontDestroy : s_Scenes.FirstOrDefault(s => s.handle == handle);
		/// <summary>The scene new objects go to outside a build: the active one (an empty untitled scene is made if none).</summary>
		internal static int HandleForNewObjects()
		{
			if (Get(s_Active) == null)
			{
				var d = new SceneData { handle = s_NextHandle++, buildIndex = -1, name = "Untitled", isLoaded = true };
				s_Scenes.Add(d);
				s_Active = d.handle;
			}
			return s_Active;
		}
		internal static void ResetAll()
		{
			s_Scenes.Clear(); s_Queue.Clear(); s_Active = 0; s_LevelLoadTime = 0f;
			sceneLoaded = null; sceneUnloaded = null; activeSceneChanged = null;
		}

		/// <summary>Called once a frame by EngineLoop: advances the first queued load or unload.</summary>
		internal static void ProcessPending()
		{
			if (s_Queue.Count == 0) return;
			var l = s_Queue[0];
			if (l.frames > 0) { l.frames--; l.op.m_Progress = Math.Min(0.9f, l.op.m_Progress + 0.3f); return; }
			l.op.m_Progress = 0.9f;
			if (!l.op.allowSceneActivation) return;
			s_Queue.RemoveAt(0);
			if (l.name == null) Unload(l.unload); else DoLoad(l.name, l.mode);
			l.op.Finish();
		}

		static void DoLoad(string name, LoadSceneMode mode)
		{
			var builder = s_Builders.FindIndex(b => b.name == name);
			if (mode == LoadSceneMode.Single) foreach (var s in s_Scenes.ToArray()) Unload(new Scene(s.handle));
			var data = new SceneData { handle = s_NextHandle++, buildIndex = builder, name = name };
			s_Scenes.Add(data);
			if (mode == LoadSceneMode.Single || Get(s_Active) == null) SetActive(data.handle);
			s_LevelLoadTime = Time.time;
			EngineLoop.Build(data.handle, s_Builders[builder].build);
			data.isLoaded = true;
			if (sceneLoaded != null)
				foreach (Action<Scene, LoadSceneMode> handler in sceneLoaded.GetInvocationList())
					try { handler(new Scene(data.handle), mode); } catch (Exception e) { Debug.LogException(e); }
		}

		static void Unload(Scene scene)
		{
			var data = scene.Data;
			if (data == null || data == s_DontDestroy) return;
			foreach (var root in scene.GetRootGameObjects()) EngineLoop.DestroyNow(root);
			data.isLoaded = false;
			var next = s_Scenes.FirstOrDefault(s => s != data);
			if (s_Active == data.handle && next != null) SetActive(next.handle);
			sceneUnloaded?.Invoke(scene);
			s_Scenes.Remove(data);
		}

		static void SetActive(int handle)
		{
			var old = new Scene(s_Active);
			s_Active = handle;
			activeSceneChanged?.Invoke(old, new Scene(handle));
		}

		static AsyncOperation Queue(string name, LoadSceneMode mode, int frames, bool first)
		{
			if (s_Builders.FindIndex(b => b.name == name) < 0)
			{
				Debug.LogError($"Scene '{name}' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
				return null;
			}
			var l = new Load { name = name, mode = mode, op = new AsyncOperation(), frames = frames };
			if (first) s_Queue.Insert(0, l); else s_Queue.Add(l);
			return l.op;
		}
		static string NameOf(int buildIndex) => buildIndex >= 0 && buildIndex < s_Builders.Count ? s_Builders[buildIndex].name : "#" + buildIndex;
		#endregion

		#region Unity API
		public static int sceneCount => s_Scenes.Count;
		public static int sceneCountInBuildSettings => s_Builders.Count;
		public static Scene GetActiveScene() => new Scene(HandleForNewObjects());
		public static bool SetActiveScene(Scene scene)
		{
			if (!scene.IsValid() || !scene.isLoaded || scene.handle == DontDestroyHandle) return false;
			if (scene.handle != s_Active) SetActive(scene.handle);
			return true;
		}
		public static Scene GetSceneAt(int index) => new Scene(s_Scenes[index].handle);
		public static Scene GetSceneByName(string name) => new Scene(s_Scenes.FirstOrDefault(s => s.name == name)?.handle ?? 0);
		public static Scene GetSceneByBuildIndex(int buildIndex) => new Scene(s_Scenes.FirstOrDefault(s => s.buildIndex == buildIndex && buildIndex >= 0)?.handle ?? 0);

		/// <summary>Loads in the next frame, before anything queued.</summary>
		public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);
		public static void LoadScene(string sceneName, LoadSceneMode mode) => Queue(sceneName, mode, 0, true);
		/// <summary>
		/// This returns the default Scene, which is not valid, and ignores localPhysicsMode; Unity
		/// returns a handle to the scene being loaded and can give it its own physics scene.
		/// </summary>
		public static Scene LoadScene(string sceneName, LoadSceneParameters parameters) { LoadScene(sceneName, parameters.loadSceneMode); return default; }
		public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single) => LoadScene(NameOf(sceneBuildIndex), mode);

		public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);
		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) => Queue(sceneName, mode, 3, false);
		/// <summary>
		/// localPhysicsMode is dropped here, so no separate physics scene is made, unlike Unity.
		/// </summary>
		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneParameters parameters) => LoadSceneAsync(sceneName, parameters.loadSceneMode);
		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single) => LoadSceneAsync(NameOf(sceneBuildIndex), mode);

		public static AsyncOperation UnloadSceneAsync(string sceneName) => UnloadSceneAsync(GetSceneByName(sceneName));
		public static AsyncOperation UnloadSceneAsync(int sceneBuildIndex) => UnloadSceneAsync(GetSceneByBuildIndex(sceneBuildIndex));
		public static AsyncOperation UnloadSceneAsync(Scene scene)
		{
			if (!scene.IsValid() || s_Scenes.Count < 2) { Debug.LogError("Unloading the last loaded scene or an invalid scene is not supported"); return null; }
			var l = new Load { unload = scene, op = new AsyncOperation(), frames = 1 };
			s_Queue.Add(l);
			return l.op;
		}

		public static void MoveGameObjectToScene(GameObject go, Scene scene)
		{
			if (go.transform.parent != null) { Debug.LogError("Gameobject is not a root in a scene"); return; }
			if (scene.IsValid()) go.m_Scene = scene.handle;
		}
		#endregion
	}
}

namespace UnityEngine
{
	/// <summary>Stand-in for UnityEngine.Resources: assets built by the builders the host registered by path.</summary>
	public static class Resources
	{
		static readonly Dictionary<string, Func<Object>> s_Builders = new Dictionary<string, Func<Object>>();
		static readonly Dictionary<string, Object> s_Loaded = new Dictionary<string, Object>();
		static readonly List<ResourceRequest> s_Requests = new List<ResourceRequest>();

		internal static void Register(string path, Func<Object> build) { s_Builders[path] = build; s_Loaded.Remove(path); }
		internal static void ResetAll() { s_Loaded.Clear(); s_Requests.Clear(); }
		internal static void ProcessPending()
		{
			foreach (var r in s_Requests.ToArray()) { r.m_Asset = Load(r.m_Path, r.m_Type); s_Requests.Remove(r); r.Finish(); }
		}

		public static Object Load(string path) => Load(path, typeof(Object));
		public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
		public static Object Load(string path, Type systemTypeInstance)
		{
			if (!s_Loaded.TryGetValue(path, out var asset) || Object.IsNull(asset))
			{
				if (!s_Builders.TryGetValue(path, out var build)) return null;
				Object built = null;
				EngineLoop.Build(EngineLoop.AssetScene, () => built = build());
				s_Loaded[path] = asset = built;
			}
			return systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
		}
		public static ResourceRequest LoadAsync(string path) => LoadAsync(path, typeof(Object));
		public static ResourceRequest LoadAsync<T>(string path) where T : Object => LoadAsync(path, typeof(T));
		public static ResourceRequest LoadAsync(string path, Type type)
		{
			var r = new ResourceRequest { m_Path = path, m_Type = type, m_Progress = 0.5f };
			s_Requests.Add(r);
			return r;
		}
		/// <summary>
		/// This completes at once and keeps every cached asset, unlike Unity, which frees assets
		/// that are no longer referenced and completes over later frames.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { var op = new AsyncOperation(); op.Finish(); return op; }
		public static void UnloadAsset(Object assetToUnload) => s_Loaded.Remove(s_Loaded.FirstOrDefault(kv => kv.Value == assetToUnload).Key ?? "");
	}
}
