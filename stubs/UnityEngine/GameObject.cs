// Stands in for the Unity engine's GameObject (not rebuilt here): name, tag, layer, active state, components, Find, SendMessage.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfRaw = true;
		/// <summary>Part of a prefab asset (EngineHost.CreatePrefab / RegisterAsset): not in any scene, gets no messages.</summary>
		internal bool isPrefabAsset;
		/// <summary>In the live registry of the scene objects.</summary>
		internal bool live;
		internal bool dontDestroyOnLoad;
		internal int sceneIndex;
		Transform transformRaw;
		string tagValue = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, false, true) { }
		public GameObject(string name, params Type[] components) : this(name, components.Contains(typeof(RectTransform)), true)
		{
			foreach (Type t in components)
				if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
		}

		internal GameObject(string name, bool rect, bool register)
		{
			this.name = name;
			transformRaw = rect ? new RectTransform() : new Transform();
			AttachRaw(transformRaw);
			if (register)
				Engine.SetLive(this, true);
		}

		internal void AttachRaw(Component c)
		{
			c.gameObjectRaw = this;
			components.Add(c);
		}

		public Transform transform => transformRaw;
		public GameObject gameObject => this;
		/// <summary>
		/// Any int is kept here. Unity accepts only layers 0 to 31 and reports an error for any
		/// other value.
		/// </summary>
		public int layer { get; set; }
		/// <summary>
		/// Any non-empty string becomes the tag here, and null or empty gives "Untagged". Unity
		/// accepts only tags defined in the Tag Manager and throws for others.
		/// </summary>
		public string tag { get => tagValue; set => tagValue = string.IsNullOrEmpty(value) ? "Untagged" : value; }
		public bool CompareTag(string tag) => tagValue == tag;
		public bool activeSelf => activeSelfRaw;
		/// <summary>Active itself and all its parents.</summary>
		public bool activeInHierarchy => activeSelfRaw && (transformRaw.parent == null || transformRaw.parent.gameObject.activeInHierarchy);
		public Scene scene => new Scene(dontDestroyOnLoad ? -1 : sceneIndex);

		public void SetActive(bool value)
		{
			if (activeSelfRaw == value) return;
			activeSelfRaw = value;
			Engine.RefreshActivation(this);
		}

		// ---- components ----
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type componentType)
		{
			if (typeof(Transform).IsAssignableFrom(componentType)) {
				if (componentType == typeof(RectTransform) && !(transformRaw is RectTransform)) {
					var rt = new RectTransform();
					rt.gameObjectRaw = this;
					rt.TakeOver(transformRaw);
					components[components.IndexOf(transformRaw)] = rt;
					transformRaw = rt;
					return rt;
				}
				Debug.LogError("Can't add component '" + componentType.Name + "' to " + name + " because such a component is already added to the game object!");
				return null;
			}
			if (componentType.IsAbstract || !typeof(Component).IsAssignableFrom(componentType)) {
				Debug.LogError("AddComponent asking for invalid type " + componentType.Name);
				return null;
			}
			foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type need in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
					if (need != null && GetComponent(need) == null) AddComponent(need);
			var c = (Component)Activator.CreateInstance(componentType, true);
			Serialization.ApplyDefaults(c);
			AttachRaw(c);
			if (live) Engine.Register(c);
			Engine.RefreshActivation(this, c);
			return c;
		}

		public Component GetComponent(Type type) => components.FirstOrDefault(c => type.IsInstanceOfType(c));
		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
		public Component[] GetComponents(Type type) => components.Where(c => type.IsInstanceOfType(c)).ToArray();
		public T[] GetComponents<T>() => components.OfType<T>().ToArray();

		public Component GetComponentInChildren(Type type, bool includeInactive = false) => InChildren(type, includeInactive).FirstOrDefault();
		public T GetComponentInChildren<T>(bool includeInactive = false) => (T)(object)GetComponentInChildren(typeof(T), includeInactive);
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) => InChildren(type, includeInactive).ToArray();
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => InChildren(typeof(T), includeInactive).Cast<T>().ToArray();

		public Component GetComponentInParent(Type type, bool includeInactive = false) => InParents(type, includeInactive).FirstOrDefault();
		public T GetComponentInParent<T>(bool includeInactive = false) => (T)(object)GetComponentInParent(typeof(T), includeInactive);
		public Component[] GetComponentsInParent(Type type, bool includeInactive = false) => InParents(type, includeInactive).ToArray();
		public T[] GetComponentsInParent<T>(bool includeInactive = false) => InParents(typeof(T), includeInactive).Cast<T>().ToArray();

		/// <summary>Depth first, this object first; inactive objects are skipped unless includeInactive.</summary>
		internal IEnumerable<Component> InChildren(Type type, bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy) yield break;
			foreach (Component c in components.ToArray())
				if (type.IsInstanceOfType(c)) yield return c;
			foreach (Transform child in transformRaw.children.ToArray())
				foreach (Component c in child.gameObject.InChildren(type, includeInactive))
					yield return c;
		}

		IEnumerable<Component> InParents(Type type, bool includeInactive)
		{
			for (Transform t = transformRaw; t != null; t = t.parent)
				if (includeInactive || t.gameObject.activeInHierarchy)
					foreach (Component c in t.gameObject.components.ToArray())
						if (type.IsInstanceOfType(c)) yield return c;
		}

		// ---- messages ----
		public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			if (activeInHierarchy)
				foreach (Component c in components.ToArray())
					if (c is MonoBehaviour mb && !c.destroyed)
						received |= Messages.Send(mb, methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		// ---- find ----
		/// <summary>An active live object by name; "a/b" is a path below a root named a ("/a/b" too).</summary>
		public static GameObject Find(string name)
		{
			if (name == null) return null;
			string path = name.TrimStart('/');
			int slash = path.IndexOf('/');
			if (slash < 0)
				return Engine.LiveObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
			string rootName = path.Substring(0, slash), rest = path.Substring(slash + 1);
			foreach (GameObject g in Engine.LiveObjects())
				if (g.transform.parent == null && g.name == rootName) {
					Transform t = g.transform.Find(rest);
					if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
				}
			return null;
		}
		/// <summary>
		/// A tag nobody uses simply finds nothing here, in both lookups. Unity throws for a tag
		/// that is not defined.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) => Engine.LiveObjects().FirstOrDefault(g => g.tagValue == tag && g.activeInHierarchy);
		public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.LiveObjects().Where(g => g.tagValue == tag && g.activeInHierarchy).ToArray();
	}
}
