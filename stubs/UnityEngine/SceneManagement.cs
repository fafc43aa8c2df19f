// Stands in for the Unity engine's scene management (not rebuilt here): scenes are built in C# by the builders that
// the host registers with EngineHost.RegisterScene.
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single = 0, Additive = 1 }

	public struct Scene
	{
		readonly int index;
		internal Scene(int buildIndex) { index = buildIndex; }
		public int buildIndex => index;
		public static bool operator ==(Scene a, Scene b) => a.index == b.index;
		public static bool operator !=(Scene a, Scene b) => a.index != b.index;
		public override bool Equals(object o) => o is Scene s && s.index == index;
		public override int GetHashCode() => index;
	}

	public static class SceneManager
	{
		internal static bool pendingIsSync;
		internal static LoadSceneMode pendingMode;
		static AsyncOperation pendingOp;

		public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
		public static Scene GetActiveScene() => new Scene(Engine.activeScene);

		/// <summary>Outside a frame it loads at once; inside a frame at the end of that frame (Unity: "in the next frame").</summary>
		public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single)
		{
			if (!Known(sceneBuildIndex)) return;
			if (!Engine.inFrame) { Engine.LoadScene(sceneBuildIndex, mode); return; }
			Engine.pendingScene = sceneBuildIndex; pendingIsSync = true; pendingMode = mode; pendingOp = null;
		}

		/// <summary>Loads at the start of the next frame: progress is 0 until then, 1 (isDone) after.</summary>
		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single)
		{
			if (!Known(sceneBuildIndex)) return null;
			var op = new AsyncOperation();
			Engine.pendingScene = sceneBuildIndex; pendingIsSync = false; pendingMode = mode; pendingOp = op;
			return op;
		}

		static bool Known(int index)
		{
			if (Engine.scenes.ContainsKey(index)) return true;
			Debug.LogError("Scene with build index " + index + " couldn't be loaded because it has not been added to the build settings.");
			return false;
		}

		internal static bool AsyncMayLoad()
		{
			if (pendingOp == null || pendingOp.allowSceneActivation) return true;
			pendingOp.progressRaw = 0.9f;
			return false;
		}
		internal static void FinishAsync()
		{
			AsyncOperation op = pendingOp;
			pendingOp = null;
			op?.Complete();
		}
		internal static void RaiseSceneLoaded(int index, LoadSceneMode mode) => sceneLoaded?.Invoke(new Scene(index), mode);
		internal static void ClearHandlers() { sceneLoaded = null; pendingOp = null; }
	}
}

namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction
	{
		internal float progressRaw;
		public bool isDone { get; private set; }
		public float progress => progressRaw;
		public bool allowSceneActivation { get; set; } = true;
		internal void Complete() { progressRaw = 1f; isDone = true; }
	}
}
