// Stands in for the Unity engine's Animator (not rebuilt here): no poses are computed; a state's timed keys (set a
// child active or inactive, send a message with an int argument) from the RuntimeAnimatorController asset run as
// the frames pass, so that hitboxes and hit indexes follow the animations.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>One timed key of a state: "child" + "active", or "message" + optional "arg".</summary>
	[Serializable]
	public class AnimatorKey
	{
		public float time;
		public string child;
		public bool active;
		public string message;
		public int? arg;
	}

	/// <summary>JSON asset (type "RuntimeAnimatorController"): fields.states maps a state name to its keys.</summary>
	public class RuntimeAnimatorController : Object
	{
		public Dictionary<string, AnimatorKey[]> states = new Dictionary<string, AnimatorKey[]>();
		internal string FindState(int hash) => states.Keys.FirstOrDefault(n => Animator.StringToHash(n) == hash);
	}

	public class Animator : Behaviour
	{
		RuntimeAnimatorController controller;
		public float speed = 1f;
		[NonSerialized] string stateName;
		[NonSerialized] int stateHash;
		[NonSerialized] float stateTime;
		[NonSerialized] bool justStarted;
		[NonSerialized] List<AnimatorKey> pending = new List<AnimatorKey>();
		[NonSerialized] HashSet<int> warned = new HashSet<int>();

		/// <summary>Setting it drops the keys of the state that was playing.</summary>
		public RuntimeAnimatorController runtimeAnimatorController
		{
			get => controller;
			set { controller = value; stateName = null; stateHash = 0; pending = new List<AnimatorKey>(); }
		}
		/// <summary>Stand-in extras for debugging and tests: the state last played and the time spent in it.</summary>
		public string currentStateName => stateName;
		public int currentStateHash => stateHash;
		public float currentStateTime => stateTime;

		/// <summary>Unity's Animator.StringToHash: the CRC-32 of the name, so the same across runs.</summary>
		public static int StringToHash(string name)
		{
			uint crc = 0xFFFFFFFFu;
			foreach (byte b in System.Text.Encoding.UTF8.GetBytes(name ?? "")) {
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
			}
			return unchecked((int)~crc);
		}

		public void Play(string stateName) => Play(StringToHash(stateName), -1, float.NegativeInfinity);
		public void Play(string stateName, int layer, float normalizedTime = float.NegativeInfinity) => Play(StringToHash(stateName), layer, normalizedTime);
		public void Play(int stateNameHash) => Play(stateNameHash, -1, float.NegativeInfinity);
		/// <summary>Starts the state and drops the keys left from the previous one. As in Unity, playing the state that
		/// is already playing without a normalizedTime does not restart it; normalizedTime 0 does.</summary>
		public void Play(int stateNameHash, int layer, float normalizedTime = float.NegativeInfinity)
		{
			if (stateName != null && stateNameHash == stateHash && float.IsNegativeInfinity(normalizedTime)) return;
			string found = controller?.FindState(stateNameHash);
			if (found == null) {
				if (warned.Add(stateNameHash))
					Debug.LogWarning(controller == null ? "Animator is not playing an AnimatorController (" + name + ")"
						: "Animator.GotoState: State could not be found (" + name + ", hash " + stateNameHash + ")");
				return;
			}
			AnimatorKey[] keys = controller.states[found] ?? new AnimatorKey[0];
			float length = keys.Length == 0 ? 0f : keys.Max(k => k.time);
			stateName = found; stateHash = stateNameHash;
			stateTime = float.IsNegativeInfinity(normalizedTime) ? 0f : Mathf.Clamp01(normalizedTime) * length;
			pending = keys.Where(k => k != null && k.time >= stateTime - 1e-6f).OrderBy(k => k.time).ToList();
			justStarted = true;
		}

		/// <summary>The animator pass of a frame: a state played before it runs its time-0 keys in that same pass.</summary>
		internal void Tick()
		{
			if (!enabledRaw || gameObjectRaw == null || !gameObjectRaw.live || !gameObjectRaw.activeInHierarchy || stateName == null) return;
			if (justStarted) justStarted = false;
			else stateTime += Time.deltaTime * speed;
			string playing = stateName;
			while (pending.Count > 0 && pending[0].time <= stateTime + 1e-4f) {
				AnimatorKey k = pending[0];
				pending.RemoveAt(0);
				Run(k);
				if (destroyed || stateName != playing || !gameObjectRaw.activeInHierarchy) return;   // a key may Play another state
			}
		}

		void Run(AnimatorKey k)
		{
			if (!string.IsNullOrEmpty(k.child)) {
				Transform t = FindDescendant(transform, k.child);
				if (t != null) t.gameObject.SetActive(k.active);
				else Debug.LogWarning("Animator key: no child " + k.child + " under " + name);
			}
			if (!string.IsNullOrEmpty(k.message)) {
				if (k.arg.HasValue) gameObjectRaw.SendMessage(k.message, k.arg.Value);
				else gameObjectRaw.SendMessage(k.message);
			}
		}

		static Transform FindDescendant(Transform t, string n)
		{
			foreach (Transform c in t.children.ToArray()) {
				if (c.gameObject.name == n) return c;
				Transform d = FindDescendant(c, n);
				if (d != null) return d;
			}
			return null;
		}

	}
}
