// Stands in for the Unity engine's 2D physics queries (not rebuilt here): Raycast and BoxCast over the active
// BoxCollider2D components, as oriented boxes, filtered by layer mask, nearest first. No simulation.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public struct LayerMask
	{
		int mask;
		public int value { get => mask; set => mask = value; }
		public static implicit operator int(LayerMask mask) => mask.mask;
		public static implicit operator LayerMask(int intVal) => new LayerMask { mask = intVal };
		static readonly string[] builtIn = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
		public static int NameToLayer(string layerName) => Array.IndexOf(builtIn, layerName) is int i && i >= 0 && layerName.Length > 0 ? i : -1;
		public static string LayerToName(int layer) => layer >= 0 && layer < builtIn.Length ? builtIn[layer] : "";
		public static int GetMask(params string[] layerNames) { int m = 0; foreach (string n in layerNames) { int l = NameToLayer(n); if (l >= 0) m |= 1 << l; } return m; }
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Vector2 offset;
		internal virtual Vector2 LocalSize => Vector2.zero;
		/// <summary>World centre, half extents (scaled by |lossyScale|) and z angle of the box.</summary>
		internal void WorldBox(out Vector2 center, out Vector2 half, out float angle)
		{
			Transform t = transform;
			center = t.TransformPoint(offset);
			Vector3 s = t.lossyScale;
			half = new Vector2(Math.Abs(LocalSize.x * s.x) / 2f, Math.Abs(LocalSize.y * s.y) / 2f);
			angle = t.eulerAngles.z;
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;
		internal override Vector2 LocalSize => size;
	}

	public struct RaycastHit2D
	{
		public Collider2D collider { get; set; }
		public Vector2 point { get; set; }
		public float distance { get; set; }
		public Transform transform => collider != null ? collider.transform : null;
		public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
	}

	public static class Physics2D
	{
		public const int DefaultRaycastLayers = ~(1 << 2);

		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
			=> Cast(origin, Vector2.zero, 0f, direction, distance, layerMask).FirstOrDefault();
		public static RaycastHit2D BoxCast(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
			=> Cast(origin, size, angle, direction, distance, layerMask).FirstOrDefault();
		public static RaycastHit2D[] BoxCastAll(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
			=> Cast(origin, size, angle, direction, distance, layerMask).ToArray();

		/// <summary>Sweeps a box (size 0: a point) from origin along the normalized direction, nearest hits first.</summary>
		static List<RaycastHit2D> Cast(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance, int layerMask)
		{
			Vector2 dir = direction.normalized;
			var hits = new List<RaycastHit2D>();
			foreach (Component c in Engine.liveComponents.ToArray()) {
				if (!(c is Collider2D col) || col.destroyed || !col.enabledRaw || !col.gameObject.activeInHierarchy) continue;
				if (((1 << col.gameObject.layer) & layerMask) == 0) continue;
				if (!Sweep(col, origin, size / 2f, angle, dir, distance, out float t)) continue;
				Vector2 at = origin + dir * t;
				col.WorldBox(out Vector2 cc, out Vector2 ch, out float ca);
				Vector2 local = Rotate(at - cc, -ca);
				local = new Vector2(Mathf.Clamp(local.x, -ch.x, ch.x), Mathf.Clamp(local.y, -ch.y, ch.y));
				hits.Add(new RaycastHit2D { collider = col, distance = t, point = cc + Rotate(local, ca) });
			}
			return hits.OrderBy(h => h.distance).ToList();
		}

		internal static Vector2 Rotate(Vector2 v, float degrees)
		{
			double r = degrees * Math.PI / 180.0; float cs = (float)Math.Cos(r), sn = (float)Math.Sin(r);
			return new Vector2(v.x * cs - v.y * sn, v.x * sn + v.y * cs);
		}

		/// <summary>Exact sweep of two oriented boxes by the separating-axis test over time: on each box axis the
		/// moving box overlaps the collider during an interval of t; the first t in all intervals (within [0, distance]) is the hit.</summary>
		static bool Sweep(Collider2D col, Vector2 origin, Vector2 half, float angle, Vector2 dir, float distance, out float hitT)
		{
			col.WorldBox(out Vector2 cc, out Vector2 ch, out float ca);
			float lo = 0f, hi = distance < 0f ? 0f : distance;
			hitT = 0f;
			Vector2[] axes = { Rotate(Vector2.right, ca), Rotate(Vector2.up, ca), Rotate(Vector2.right, angle), Rotate(Vector2.up, angle) };
			Vector2 ax = axes[2], ay = axes[3], bx = axes[0], by = axes[1];
			foreach (Vector2 n in axes) {
				float rA = Math.Abs(Vector2.Dot(ax, n)) * half.x + Math.Abs(Vector2.Dot(ay, n)) * half.y;
				float rB = Math.Abs(Vector2.Dot(bx, n)) * ch.x + Math.Abs(Vector2.Dot(by, n)) * ch.y;
				float gap = Vector2.Dot(cc - origin, n), v = Vector2.Dot(dir, n), reach = rA + rB;
				// overlap while |gap - v t| <= reach
				float enter, exit;
				if (Math.Abs(v) < 1e-9f) {
					if (Math.Abs(gap) > reach) return false;
					continue;
				}
				enter = (gap - reach) / v; exit = (gap + reach) / v;
				if (enter > exit) { float x = enter; enter = exit; exit = x; }
				if (enter > lo) lo = enter;
				if (exit < hi) hi = exit;
				if (lo > hi) return false;
			}
			hitT = lo;
			return true;
		}
	}
}
