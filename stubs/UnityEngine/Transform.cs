// Stands in for the Unity engine's Transform and RectTransform (not rebuilt here): the parent/child tree and
// positions derived from the parents (position, z rotation, scale).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentRaw;
		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;

		internal void TakeOver(Transform old)
		{
			localPosition = old.localPosition; localRotation = old.localRotation; localScale = old.localScale;
			parentRaw = old.parentRaw;
			if (parentRaw != null) parentRaw.children[parentRaw.children.IndexOf(old)] = this;
			children.AddRange(old.children);
			foreach (Transform c in children) c.parentRaw = this;
			old.children.Clear();
		}

		// ---- world values ----
		public Vector3 position
		{
			get => parentRaw == null ? localPosition : parentRaw.TransformPoint(localPosition);
			set => localPosition = parentRaw == null ? value : parentRaw.InverseTransformPoint(value);
		}
		public Quaternion rotation
		{
			get => parentRaw == null ? localRotation : parentRaw.rotation * localRotation;
			set => localRotation = parentRaw == null ? value : Quaternion.Inverse(parentRaw.rotation) * value;
		}
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
		public Vector3 lossyScale => parentRaw == null ? localScale : Vector3.Scale(parentRaw.lossyScale, localScale);

		/// <summary>The x axis after rotation (scale is ignored, as in Unity). Setting it turns the object about z
		/// (so right = (-1,0,0) gives eulerAngles.z = 180).</summary>
		public Vector3 right
		{
			get => rotation * Vector3.right;
			set {
				if (Math.Abs(value.z) < 1e-6f && (value.x != 0f || value.y != 0f))
					rotation = Quaternion.Euler(0f, 0f, (float)Math.Atan2(value.y, value.x) * Mathf.Rad2Deg);
				else
					rotation = Quaternion.FromToRotation(Vector3.right, value);
			}
		}

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 v = localRotation * Vector3.Scale(localScale, p) + localPosition;
			return parentRaw == null ? v : parentRaw.TransformPoint(v);
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 v = (parentRaw == null ? p : parentRaw.InverseTransformPoint(p)) - localPosition;
			v = Quaternion.Inverse(localRotation) * v;
			return new Vector3(Div(v.x, localScale.x), Div(v.y, localScale.y), Div(v.z, localScale.z));
		}
		static float Div(float a, float b) => b == 0f ? 0f : a / b;

		// ---- hierarchy ----
		public Transform parent { get => parentRaw; set => SetParent(value, true); }
		public Transform root { get { Transform t = this; while (t.parentRaw != null) t = t.parentRaw; return t; } }
		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];

		/// <summary>A direct child by name, or a path "a/b" below this transform.</summary>
		public Transform Find(string n)
		{
			Transform t = this;
			foreach (string part in n.Split('/')) {
				if (part.Length == 0) continue;
				Transform next = null;
				foreach (Transform c in t.children)
					if (c.gameObject.name == part && !c.gameObject.destroyed) { next = c; break; }
				if (next == null) return null;
				t = next;
			}
			return t;
		}

		public void SetParent(Transform p) => SetParent(p, true);
		/// <summary>Moves under p (null: to the root). Under a prefab asset the object becomes prefab-side too.</summary>
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == parentRaw) return;
			for (Transform t = p; t != null; t = t.parentRaw)
				if (t == this) { Debug.LogError("Can't make a transform the child of itself or of its children."); return; }
			Vector3 pos = position, scale = lossyScale; Quaternion rot = rotation;
			SetParentRaw(p);
			if (worldPositionStays) {
				position = pos; rotation = rot;
				Vector3 ps = p == null ? Vector3.one : p.lossyScale;
				localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
			if (p != null && p.gameObject.isPrefabAsset != gameObject.isPrefabAsset)
				Engine.SetLive(gameObject, !p.gameObject.isPrefabAsset);
			if (p == null) gameObject.sceneIndex = Engine.activeScene;
			Engine.RefreshActivation(gameObject);
		}

		internal void SetParentRaw(Transform p)
		{
			parentRaw?.children.Remove(this);
			parentRaw = p;
			p?.children.Add(this);
		}

		public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
	}

	/// <summary>UI layout is not computed; it keeps the values that are set.</summary>
	public class RectTransform : Transform
	{
		public Vector2 anchoredPosition { get; set; }
		public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);
	}
}
