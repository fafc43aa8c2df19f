// Stands in for the Unity engine's UnityEngine.Object (not rebuilt here): identity, the "destroyed equals null" rule,
// Instantiate (deep copy of a GameObject tree with references remapped), Destroy, Find.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int nextId;
		internal readonly int instanceId = ++nextId;
		/// <summary>Set once the object is destroyed; from then on it compares equal to null.</summary>
		internal bool destroyed;
		string objectName = "";

		public Object()
		{
			if (!(this is GameObject) && !(this is Component))
				Engine.TrackAsset(this);
		}

		public virtual string name { get => objectName; set => objectName = value ?? ""; }
		public int GetInstanceID() => instanceId;

		static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
		public static implicit operator bool(Object exists) => !IsNull(exists);
		public static bool operator ==(Object x, Object y)
		{
			bool xn = IsNull(x), yn = IsNull(y);
			return xn || yn ? xn && yn : ReferenceEquals(x, y);
		}
		public static bool operator !=(Object x, Object y) => !(x == y);
		public override bool Equals(object other) => other is Object o ? this == o : other == null && IsNull(this);
		public override int GetHashCode() => instanceId;
		public override string ToString() => IsNull(this) ? "null" : name + " (" + GetType().FullName + ")";

		// ---- Instantiate ----
		public static Object Instantiate(Object original) => Cloner.Clone(original, null, false, null);
		public static Object Instantiate(Object original, Transform parent) => Cloner.Clone(original, parent, false, null);
		public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) => Cloner.Clone(original, parent, instantiateInWorldSpace, null);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Cloner.Clone(original, null, false, (position, rotation));
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) => Cloner.Clone(original, parent, false, (position, rotation));
		public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);
		public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Instantiate((Object)original, parent);
		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)Instantiate((Object)original, parent, worldPositionStays);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Instantiate((Object)original, position, rotation);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Instantiate((Object)original, position, rotation, parent);

		// ---- Destroy ----
		/// <summary>Destroys at the end of the current frame (after t seconds of game time if t &gt; 0);
		/// called outside a frame with t = 0 it destroys at once.</summary>
		public static void Destroy(Object obj, float t = 0f) => Engine.ScheduleDestroy(obj, t);
		public static void DestroyImmediate(Object obj) => Engine.DestroyNow(obj);
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) => Engine.DestroyNow(obj);
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.dontDestroyOnLoad = true;
		}

		// ---- Find ----
		/// <summary>Live scene objects that are active in the hierarchy and their components (enabled or not), in creation
		/// order; for types that are not GameObject/Component (typeof(Object), ScriptableObject, Material, ...) also the loaded assets.</summary>
		public static Object[] FindObjectsOfType(Type type) => Engine.FindObjects(type).ToArray();
		public static T[] FindObjectsOfType<T>() where T : Object => Engine.FindObjects(typeof(T)).Cast<T>().ToArray();
		public static Object FindObjectOfType(Type type) => Engine.FindObjects(type).FirstOrDefault();
		public static T FindObjectOfType<T>() where T : Object => (T)Engine.FindObjects(typeof(T)).FirstOrDefault();
	}

	/// <summary>Instantiate: copies a GameObject tree (or one Object) the way Unity's serializer does.</summary>
	static class Cloner
	{
		public static Object Clone(Object original, Transform parent, bool worldStays, (Vector3 pos, Quaternion rot)? place)
		{
			if (original == null)
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			if (srcGo == null) {
				Object copy = (Object)CopyPlain(original, map);
				copy.name = original.name + "(Clone)";
				(copy as ScriptableObject)?.Enable();
				return copy;
			}
			bool live = parent == null ? true : !parent.gameObject.isPrefabAsset;
			GameObject rootCopy = CopyTree(srcGo, map);
			foreach (var pair in map.ToList())
				if (pair.Key is Component src && !(src is Transform))
					CopyComponentFields(src, (Component)pair.Value, map);
			rootCopy.name = srcGo.name + "(Clone)";
			Transform t = rootCopy.transform, s = srcGo.transform;
			if (parent != null) {
				t.SetParentRaw(parent);
				if (worldStays) { t.position = s.position; t.rotation = s.rotation; }
			} else {
				t.localPosition = s.position; t.localRotation = s.rotation;
			}
			if (place.HasValue) { t.position = place.Value.pos; t.rotation = place.Value.rot; }
			Engine.SetLive(rootCopy, live);
			Engine.RefreshActivation(rootCopy);
			return original is GameObject ? rootCopy : (Object)map[original];
		}

		static GameObject CopyTree(GameObject src, Dictionary<object, object> map)
		{
			var go = new GameObject(src.name, src.transform is RectTransform, false);
			map[src] = go;
			go.tag = src.tag; go.layer = src.layer; go.activeSelfRaw = src.activeSelf;
			Transform s = src.transform, t = go.transform;
			map[s] = t;
			t.localPosition = s.localPosition; t.localRotation = s.localRotation; t.localScale = s.localScale;
			if (s is RectTransform rs && t is RectTransform rt) {
				rt.anchoredPosition = rs.anchoredPosition; rt.sizeDelta = rs.sizeDelta;
			}
			foreach (Component c in src.components) {
				if (c is Transform || c.destroyed) continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				map[c] = copy;
				if (c is Behaviour b) ((Behaviour)copy).enabledRaw = b.enabledRaw;
				go.AttachRaw(copy);
			}
			foreach (Transform child in s.children) {
				if (child.gameObject.destroyed) continue;
				GameObject cc = CopyTree(child.gameObject, map);
				cc.transform.SetParentRaw(t);
			}
			return go;
		}

		static readonly Assembly engineAssembly = typeof(Object).Assembly;

		/// <summary>Copies every instance field below the engine's own bookkeeping (Object/Component/Behaviour/MonoBehaviour);
		/// engine runtime state marked [NonSerialized] in this assembly is not copied.</summary>
		public static void CopyComponentFields(object src, object dst, Dictionary<object, object> map)
		{
			for (Type t = src.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				CopyDeclaredFields(t, src, dst, map);
		}

		static void CopyDeclaredFields(Type t, object src, object dst, Dictionary<object, object> map)
		{
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
				if (t.Assembly == engineAssembly && Serialization.IsNonSerialized(f)) continue;
				object value = f.GetValue(src);
				object fresh = f.GetValue(dst);
				f.SetValue(dst, CopyValue(value, fresh, map));
			}
		}

		/// <summary>Unity objects inside the copied tree map to their copies; arrays, lists and [Serializable] class
		/// instances are copied; value types by value; other references are shared, except that a copy keeps its own
		/// field-initializer value for non-serializable objects (e.g. a Dictionary), as a Unity copy would.</summary>
		static object CopyValue(object value, object fresh, Dictionary<object, object> map)
		{
			if (value == null) return null;
			if (value is Object uo) return map.TryGetValue(uo, out object m) ? m : uo;
			if (value is string || value.GetType().IsValueType || value is Delegate) return value;
			if (map.TryGetValue(value, out object done)) return done;
			if (value is Array arr) {
				Array copy = Array.CreateInstance(arr.GetType().GetElementType(), arr.Length);
				map[value] = copy;
				for (int i = 0; i < arr.Length; i++) copy.SetValue(CopyValue(arr.GetValue(i), null, map), i);
				return copy;
			}
			Type vt = value.GetType();
			if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>)) {
				var list = (IList)Activator.CreateInstance(vt);
				map[value] = list;
				foreach (object item in (IList)value) list.Add(CopyValue(item, null, map));
				return list;
			}
			if (Serialization.IsSerializableClass(vt))
				return CopyPlain(value, map);
			return fresh ?? value;
		}

		/// <summary>A new instance (its parameterless constructor run when it has one; an asset at least gets Object's)
		/// with the fields copied.</summary>
		static object CopyPlain(object value, Dictionary<object, object> map)
		{
			Type vt = value.GetType();
			object copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(vt);
			ConstructorInfo ctor = vt.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null)
				?? (value is Object ? typeof(Object).GetConstructor(Type.EmptyTypes) : null);
			ctor?.Invoke(copy, null);
			map[value] = copy;
			for (Type t = vt; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				CopyDeclaredFields(t, value, copy, map);
			return copy;
		}
	}
}
