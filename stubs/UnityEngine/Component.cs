// Stands in for the Unity engine's Component and Behaviour (not rebuilt here).
using System;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject gameObjectRaw;

		public GameObject gameObject => gameObjectRaw;
		/// <summary>
		/// A component not attached through a GameObject has a null gameObjectRaw here, so
		/// transform is null and tag, GetComponent and SendMessage throw NullReferenceException; in
		/// Unity every component belongs to a GameObject.
		/// </summary>
		public Transform transform => gameObjectRaw?.transform;
		public override string name { get => gameObjectRaw != null ? gameObjectRaw.name : base.name; set { if (gameObjectRaw != null) gameObjectRaw.name = value; else base.name = value; } }
		public string tag { get => gameObjectRaw.tag; set => gameObjectRaw.tag = value; }
		public bool CompareTag(string tag) => gameObjectRaw.CompareTag(tag);

		public Component GetComponent(Type type) => gameObjectRaw.GetComponent(type);
		public T GetComponent<T>() => gameObjectRaw.GetComponent<T>();
		public Component[] GetComponents(Type type) => gameObjectRaw.GetComponents(type);
		public T[] GetComponents<T>() => gameObjectRaw.GetComponents<T>();
		public Component GetComponentInChildren(Type t, bool includeInactive = false) => gameObjectRaw.GetComponentInChildren(t, includeInactive);
		public T GetComponentInChildren<T>(bool includeInactive = false) => gameObjectRaw.GetComponentInChildren<T>(includeInactive);
		public Component[] GetComponentsInChildren(Type t, bool includeInactive = false) => gameObjectRaw.GetComponentsInChildren(t, includeInactive);
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObjectRaw.GetComponentsInChildren<T>(includeInactive);
		public Component GetComponentInParent(Type t, bool includeInactive = false) => gameObjectRaw.GetComponentInParent(t, includeInactive);
		public T GetComponentInParent<T>(bool includeInactive = false) => gameObjectRaw.GetComponentInParent<T>(includeInactive);
		public Component[] GetComponentsInParent(Type t, bool includeInactive = false) => gameObjectRaw.GetComponentsInParent(t, includeInactive);
		public T[] GetComponentsInParent<T>(bool includeInactive = false) => gameObjectRaw.GetComponentsInParent<T>(includeInactive);

		public void SendMessage(string methodName) => gameObjectRaw.SendMessage(methodName);
		public void SendMessage(string methodName, object value) => gameObjectRaw.SendMessage(methodName, value);
		public void SendMessage(string methodName, SendMessageOptions options) => gameObjectRaw.SendMessage(methodName, options);
		public void SendMessage(string methodName, object value, SendMessageOptions options) => gameObjectRaw.SendMessage(methodName, value, options);
	}

	public class Behaviour : Component
	{
		internal bool enabledRaw = true;

		/// <summary>Turning it off sends OnDisable, on again OnEnable (when the object is active).</summary>
		public bool enabled
		{
			get => enabledRaw;
			set {
				if (enabledRaw == value) return;
				enabledRaw = value;
				if (gameObjectRaw != null) Engine.RefreshActivation(gameObjectRaw, this);
			}
		}
		public bool isActiveAndEnabled => enabledRaw && gameObjectRaw != null && gameObjectRaw.activeInHierarchy;
	}
}
