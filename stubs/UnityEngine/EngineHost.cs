// Stands in for the Unity engine's player loop (not rebuilt here): the live-object registry, the activation messages,
// Destroy, and the fixed-step frame loop that the host program and the tests drive. No drawing, no sound output.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	/// <summary>
	/// What the host program (and tests) use to drive the engine stand-in.
	/// Scenes: RegisterScene(index, build) gives the builder that SceneManager.LoadScene(Async) runs; while a builder
	/// runs, Awake/OnEnable wait until it returns (Unity deserializes a whole scene before Awake), so a builder may wire
	/// fields after AddComponent.
	/// Prefabs: CreatePrefab(name) makes a GameObject that is born outside the scene (prefab-side): AddComponent on it
	/// sends no Awake/OnEnable, Find/FindObjectsOfType don't see it, it gets no Update and scene loads keep it. A
	/// new GameObject("x") made live and then SetParent under a prefab object becomes prefab-side too (so parent it
	/// BEFORE adding components, or Awake runs first). RegisterAsset(key, prefab) makes Resources.Load(key) return it;
	/// Instantiate copies it into the scene. Any other Object (a blank Sprite, an AudioClip) registers the same way.
	/// Frame: Step runs Time, then Start+Update, coroutines and Invokes, OnFrame hooks (tweens), LateUpdate, animator
	/// keys, OnGUI (GuiLog refilled), then the pending Destroys and a pending LoadScene.
	/// </summary>
	public static class EngineHost
	{
		public const float FrameTime = 1f / 30f;
		internal const int RandomSeed = 12345;
		/// <summary>Folder of the JSON assets (scanned once, on the first Resources.Load after it is set).</summary>
		public static string ResourcesFolder { get => Engine.resourcesFolder; set { Engine.resourcesFolder = value; Resources.ClearIndex(); } }
		/// <summary>Application.persistentDataPath returns it; PlayerPrefs keeps its file there (playerprefs.json).</summary>
		public static string PersistentDataPath { get => Engine.persistentDataPath; set { Engine.persistentDataPath = value; PlayerPrefs.Unload(); } }

		public static void RegisterScene(int buildIndex, Action build) => Engine.scenes[buildIndex] = build;
		/// <summary>A prefab (made with CreatePrefab) or any asset; Resources.Load(key) returns it before the JSON assets.</summary>
		public static void RegisterAsset(string key, Object asset)
		{
			if (asset is GameObject go && go.live) Engine.SetLive(go.transform.root.gameObject, false);
			Resources.registered[key] = asset;
		}
		/// <summary>A GameObject outside the scene, for building a prefab (see the class comment).</summary>
		public static GameObject CreatePrefab(string name)
		{
			var go = new GameObject(name, false, false);
			go.isPrefabAsset = true;
			return go;
		}

		public static void Step(int frames = 1) { for (int i = 0; i < frames; i++) Engine.Frame(); }
		public static void RunSeconds(float seconds) => Step((int)Math.Ceiling(seconds / FrameTime - 1e-4));
		/// <summary>Forgets everything: all objects are destroyed without messages (old references compare == null),
		/// scenes, assets, input, time, coroutines, PlayerPrefs cache, sceneLoaded handlers and the GUI log are cleared,
		/// Random is reseeded; then the OnReset hooks run.</summary>
		public static void Reset() => Engine.Reset();
		public static void SetButton(string name, bool down) { if (down) Input.buttons.Add(name); else Input.buttons.Remove(name); }
		public static void SetAxis(string name, float value) => Input.axes[name] = value;
		public static IReadOnlyList<string> GuiLog => Engine.guiLog;
		/// <summary>Sends OnApplicationQuit to all live components (on active objects) and saves PlayerPrefs.</summary>
		public static void Quit()
		{
			foreach (MonoBehaviour mb in Engine.behaviours.ToArray())
				if (!mb.destroyed && mb.gameObjectRaw.activeInHierarchy) Messages.Send(mb, "OnApplicationQuit", null);
			PlayerPrefs.Save();
		}
		/// <summary>Sends OnApplicationPause(paused) to all live components (the app going to the background and back).</summary>
		public static void Pause(bool paused)
		{
			foreach (MonoBehaviour mb in Engine.behaviours.ToArray())
				if (!mb.destroyed && mb.gameObjectRaw.activeInHierarchy) Messages.Send(mb, "OnApplicationPause", paused);
		}
		/// <summary>Run every frame after the coroutines, before LateUpdate (tween engines hook here). Kept by Reset.</summary>
		public static event Action OnFrame;
		/// <summary>Run at the end of Reset (stand-ins with static state clear it here). Kept by Reset.</summary>
		public static event Action OnReset;
		internal static void RaiseFrame() => OnFrame?.Invoke();
		internal static void RaiseReset() => OnReset?.Invoke();
	}

	/// <summary>The engine's internals.</summary>
	static class Engine
	{
		internal static string resourcesFolder, persistentDataPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "engine-stand-in");
		internal static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
		internal static readonly List<GameObject> objects = new List<GameObject>();       // live, creation order
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Component> liveComponents = new List<Component>();
		static readonly List<Object> assets = new List<Object>();   // loaded assets stay until destroyed, as in Unity
		internal static readonly List<string> guiLog = new List<string>();
		internal static int deferActivation;
		internal static bool inFrame;
		internal static int activeScene;
		internal static int? pendingScene;
		static readonly List<(Object obj, float due)> pendingDestroys = new List<(Object, float)>();
		static readonly List<GameObject> deferred = new List<GameObject>();

		public static IEnumerable<GameObject> LiveObjects() => objects.Where(g => !g.destroyed).ToArray();

		public static void TrackAsset(Object o) { if (assets.Count % 256 == 255) assets.RemoveAll(x => x.destroyed); assets.Add(o); }

		public static IEnumerable<Object> FindObjects(Type type)
		{
			foreach (GameObject g in objects.ToArray()) {
				if (g.destroyed || !g.activeInHierarchy) continue;
				if (type.IsInstanceOfType(g)) yield return g;
				foreach (Component c in g.components.ToArray())
					if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
			}
			if (typeof(GameObject).IsAssignableFrom(type) || typeof(Component).IsAssignableFrom(type)) yield break;
			foreach (Object o in assets.ToArray())
				if (!o.destroyed && type.IsInstanceOfType(o)) yield return o;
		}

		// ---- liveness ----
		/// <summary>Puts a whole tree into the live registry (scene side) or takes it out (prefab side).</summary>
		public static void SetLive(GameObject go, bool live)
		{
			go.isPrefabAsset = !live;
			if (go.live != live) {
				go.live = live;
				if (live) {
					objects.Add(go);
					go.sceneIndex = go.transform.parent != null ? go.transform.parent.gameObject.sceneIndex : activeScene;
					foreach (Component c in go.components) Register(c);
				} else {
					Unregister(go);
				}
			}
			foreach (Transform child in go.transform.children.ToArray()) SetLive(child.gameObject, live);
		}

		public static void Register(Component c)
		{
			liveComponents.Add(c);
			if (c is MonoBehaviour mb) behaviours.Add(mb);
		}
		static void Unregister(GameObject g)
		{
			g.live = false;
			objects.Remove(g);
			foreach (Component c in g.components) Unregister(c);
		}
		static void Unregister(Component c)
		{
			liveComponents.Remove(c);
			if (c is MonoBehaviour mb) behaviours.Remove(mb);
		}

		// ---- activation: Awake, OnEnable, OnDisable ----
		/// <summary>Brings the messages of the tree (or of one component) in line with activeInHierarchy and enabled.</summary>
		public static void RefreshActivation(GameObject go, Component only = null)
		{
			if (deferActivation > 0) { if (go.live && !deferred.Contains(go)) deferred.Add(go); return; }
			if (!go.live || go.destroyed) return;
			bool active = go.activeInHierarchy;
			foreach (Component c in (only != null ? new[] { only } : go.components.ToArray())) {
				if (!(c is MonoBehaviour mb) || mb.destroyed || mb.gameObjectRaw != go) continue;
				if (active && !mb.awoken) { mb.awoken = true; Messages.Send(mb, "Awake", null); }
				bool on = mb.enabledRaw && !mb.destroyed && go.activeInHierarchy;   // Awake may have changed them
				if (on && !mb.enabledSent) { mb.enabledSent = true; Messages.Send(mb, "OnEnable", null); }
				else if (!on && mb.enabledSent) { mb.enabledSent = false; Messages.Send(mb, "OnDisable", null); }
			}
			if (only == null)
				foreach (Transform child in go.transform.children.ToArray())
					RefreshActivation(child.gameObject);
		}

		static void RunDeferred()
		{
			var list = deferred.ToArray();
			deferred.Clear();
			foreach (GameObject go in list)
				if (!go.destroyed) RefreshActivation(go);
		}

		// ---- destroy ----
		public static void ScheduleDestroy(Object obj, float t)
		{
			if (ReferenceEquals(obj, null) || obj.destroyed) return;
			if (obj is Transform) { Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead."); return; }
			if (!inFrame && t <= 0f) DestroyNow(obj);
			else pendingDestroys.Add((obj, Time.time + t));
		}

		public static void DestroyNow(Object obj)
		{
			if (ReferenceEquals(obj, null) || obj.destroyed) return;
			if (obj is GameObject go) {
				var all = new List<GameObject>();
				Collect(go, all);
				foreach (GameObject g in all)
					foreach (Component c in g.components.ToArray())
						if (c is MonoBehaviour mb && mb.enabledSent) { mb.enabledSent = false; if (g.live) Messages.Send(mb, "OnDisable", null); }
				foreach (GameObject g in all)
					foreach (Component c in g.components.ToArray())
						if (c is MonoBehaviour mb && mb.awoken && g.live) Messages.Send(mb, "OnDestroy", null);
				go.transform.SetParentRaw(null);
				foreach (GameObject g in all) {
					if (g.live) Unregister(g);
					foreach (Component c in g.components) c.destroyed = true;
					g.destroyed = true;
				}
			} else if (obj is Component comp) {
				if (comp is Transform) return;
				if (comp is MonoBehaviour mb) {
					if (mb.enabledSent) { mb.enabledSent = false; Messages.Send(mb, "OnDisable", null); }
					if (mb.awoken) Messages.Send(mb, "OnDestroy", null);
				}
				comp.gameObjectRaw?.components.Remove(comp);
				Unregister(comp);
				comp.destroyed = true;
			} else {
				if (obj is ScriptableObject) { Messages.Send(obj, "OnDisable", null); Messages.Send(obj, "OnDestroy", null); }
				obj.destroyed = true;
			}
		}

		static void Collect(GameObject g, List<GameObject> all)
		{
			all.Add(g);
			foreach (Transform c in g.transform.children) Collect(c.gameObject, all);
		}

		static void RunPendingDestroys()
		{
			foreach (var p in pendingDestroys.ToArray())
				if (Time.time + 1e-4f >= p.due) { pendingDestroys.Remove(p); DestroyNow(p.obj); }
		}

		// ---- scenes ----
		public static void LoadScene(int index, LoadSceneMode mode = LoadSceneMode.Single)
		{
			Action build = scenes[index];
			int previous = activeScene;
			if (mode == LoadSceneMode.Single)
				foreach (GameObject g in objects.ToArray())
					if (!g.destroyed && g.transform.parent == null && !g.dontDestroyOnLoad) DestroyNow(g);
			activeScene = index;
			deferActivation++;
			try { build(); } finally { deferActivation--; }
			if (mode == LoadSceneMode.Additive) activeScene = previous;
			RunDeferred();
			SceneManager.RaiseSceneLoaded(index, mode);
		}

		// ---- the frame ----
		public static void Frame()
		{
			inFrame = true;
			try {
				Input.NextFrame();
				Time.Advance();
				if (pendingScene.HasValue && !SceneManager.pendingIsSync && SceneManager.AsyncMayLoad()) { int s = pendingScene.Value; pendingScene = null; LoadScene(s, SceneManager.pendingMode); SceneManager.FinishAsync(); }
				MonoBehaviour[] snapshot = behaviours.ToArray();
				foreach (MonoBehaviour mb in snapshot)
					if (Runs(mb) && !mb.started) { mb.started = true; Messages.Send(mb, "Start", null); }
				foreach (MonoBehaviour mb in snapshot)
					if (Runs(mb) && mb.started) Messages.Send(mb, "Update", null);
				Coroutines.RunFrame();
				EngineHost.RaiseFrame();
				foreach (MonoBehaviour mb in behaviours.ToArray())
					if (Runs(mb) && mb.started) Messages.Send(mb, "LateUpdate", null);
				foreach (Component c in liveComponents.ToArray())
					if (c is Animator a && !a.destroyed) a.Tick();
				guiLog.Clear();
				foreach (MonoBehaviour mb in behaviours.ToArray())
					if (Runs(mb)) Messages.Send(mb, "OnGUI", null);
				RunPendingDestroys();
				Coroutines.StopDead();
			} finally {
				inFrame = false;
			}
			if (pendingScene.HasValue && SceneManager.pendingIsSync) { int s = pendingScene.Value; pendingScene = null; LoadScene(s, SceneManager.pendingMode); }
		}

		static bool Runs(MonoBehaviour mb) => !mb.destroyed && mb.enabledRaw && mb.awoken && mb.gameObjectRaw.live && mb.gameObjectRaw.activeInHierarchy;

		public static void Reset()
		{
			foreach (GameObject g in objects.ToArray()) { foreach (Component c in g.components) c.destroyed = true; g.destroyed = true; g.live = false; }
			foreach (Object o in Resources.registered.Values) {
				if (o is GameObject pg) foreach (Component c in pg.GetComponentsInChildren<Component>(true)) { c.destroyed = true; c.gameObject.destroyed = true; }
				o.destroyed = true;
			}
			foreach (Object o in assets) o.destroyed = true;
			assets.Clear();
			objects.Clear(); behaviours.Clear(); liveComponents.Clear();
			pendingDestroys.Clear(); deferred.Clear(); deferActivation = 0;
			scenes.Clear(); activeScene = 0; pendingScene = null;
			Resources.registered.Clear(); Resources.ClearIndex();
			Coroutines.Clear();
			Input.buttons.Clear(); Input.axes.Clear(); Input.NextFrame(); Input.NextFrame();
			Time.ResetClock();
			guiLog.Clear();
			PlayerPrefs.Unload();
			SceneManager.ClearHandlers();
			Random.InitState(EngineHost.RandomSeed);
			Camera.mainCache = null;
			EngineHost.RaiseReset();
		}
	}
}
