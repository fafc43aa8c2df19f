// Stands in for the Unity engine's MonoBehaviour, ScriptableObject, coroutines and yield instructions (not rebuilt
// here), plus the reflection that calls the Unity messages and gives fresh objects Unity's serialization defaults.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awoken, started, enabledSent;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null) throw new NullReferenceException("routine is null");
			if (gameObjectRaw == null || !gameObjectRaw.live || !gameObjectRaw.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			return Coroutines.Start(this, routine);
		}
		public void StopCoroutine(IEnumerator routine) => Coroutines.Stop(this, c => c.root == routine);
		public void StopCoroutine(Coroutine routine) => Coroutines.Stop(this, c => c == routine);
		public void StopAllCoroutines() => Coroutines.Stop(this, c => true);

		/// <summary>Calls the method after time seconds of game time (skipped while the object is inactive).</summary>
		public void Invoke(string methodName, float time) => Coroutines.AddInvoke(this, methodName, time);
		public void CancelInvoke() => Coroutines.CancelInvoke(this, null);
		public void CancelInvoke(string methodName) => Coroutines.CancelInvoke(this, methodName);
	}

	public class ScriptableObject : Object
	{
		public static ScriptableObject CreateInstance(Type type)
		{
			ScriptableObject so = CreateRaw(type);
			if (so != null) so.Enable();
			return so;
		}
		/// <summary>Made with the serialization defaults, before Awake/OnEnable (the asset loader fills it first).</summary>
		internal static ScriptableObject CreateRaw(Type type)
		{
			if (!typeof(ScriptableObject).IsAssignableFrom(type) || type.IsAbstract) {
				Debug.LogError("Instance of " + type.Name + " couldn't be created.");
				return null;
			}
			var so = (ScriptableObject)Activator.CreateInstance(type, true);
			Serialization.ApplyDefaults(so);
			return so;
		}
		internal void Enable()
		{
			Messages.Send(this, "Awake", null);
			Messages.Send(this, "OnEnable", null);
		}
		public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
	}

	public class YieldInstruction { }

	public class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>A running coroutine: a stack of IEnumerators (a yielded IEnumerator runs to its end first).</summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator root;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool finished;
		internal int resumeFrame;
		internal float resumeTime = float.NegativeInfinity;
		internal Func<bool> waitCondition;
		internal readonly List<Coroutine> waiters = new List<Coroutine>();
	}

	static class Coroutines
	{
		internal static readonly List<Coroutine> running = new List<Coroutine>();
		class Invocation { public MonoBehaviour owner; public string method; public float due; }
		static readonly List<Invocation> invokes = new List<Invocation>();

		internal static void Clear() { foreach (var c in running) c.finished = true; running.Clear(); invokes.Clear(); }

		public static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
		{
			var c = new Coroutine { owner = owner, root = routine };
			c.stack.Push(routine);
			running.Add(c);
			Advance(c);
			return c;
		}

		public static void Stop(MonoBehaviour owner, Func<Coroutine, bool> which)
		{
			foreach (Coroutine c in running.ToArray())
				if (c.owner == (object)owner && which(c)) { c.finished = true; running.Remove(c); }
		}

		/// <summary>Stops the coroutines of behaviours whose object went inactive or was destroyed (as Unity does).</summary>
		public static void StopDead()
		{
			foreach (Coroutine c in running.ToArray())
				if (c.owner.destroyed || c.owner.gameObjectRaw == null || !c.owner.gameObjectRaw.live || !c.owner.gameObjectRaw.activeInHierarchy) { c.finished = true; running.Remove(c); }
		}

		public static void RunFrame()
		{
			StopDead();
			foreach (Coroutine c in running.ToArray()) {
				if (c.finished || !Ready(c)) continue;
				if (c.owner.destroyed || !c.owner.gameObjectRaw.activeInHierarchy) { c.finished = true; running.Remove(c); continue; }
				Advance(c);
			}
			foreach (Invocation inv in invokes.ToArray()) {
				if (inv.owner.destroyed) { invokes.Remove(inv); continue; }
				if (Time.time + 1e-4f < inv.due) continue;
				invokes.Remove(inv);
				if (!inv.owner.gameObjectRaw.activeInHierarchy) continue;
				MethodInfo m = Messages.Find(inv.owner.GetType(), inv.method, 0);
				if (m == null) Debug.LogError("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.method + " couldn't be called.");
				else Messages.Call(inv.owner, m, null);
			}
		}

		static bool Ready(Coroutine c)
		{
			if (c.waitCondition != null) return c.waitCondition();
			if (Time.frameCount < c.resumeFrame) return false;
			return Time.time + 1e-4f >= c.resumeTime;
		}

		/// <summary>Runs the coroutine to its next yield and records what it waits for.</summary>
		static void Advance(Coroutine c)
		{
			c.waitCondition = null; c.resumeTime = float.NegativeInfinity;
			while (!c.finished) {
				IEnumerator top = c.stack.Peek();
				bool more;
				try {
					more = top.MoveNext();
				} catch (Exception e) {
					Messages.LogException(e);
					c.finished = true;
					break;
				}
				if (c.finished) break;   // stopped from inside
				if (!more) {
					c.stack.Pop();
					if (c.stack.Count == 0) { c.finished = true; break; }
					continue;          // the outer one resumes at once
				}
				object y = top.Current;
				c.resumeFrame = Time.frameCount + 1;
				switch (y) {
				case IEnumerator nested:
					c.stack.Push(nested);
					continue;
				case WaitForSeconds w:
					c.resumeTime = Time.time + w.seconds;
					break;
				case Coroutine other:
					c.waitCondition = () => other.finished;
					if (!other.finished) other.waiters.Add(c);
					break;
				case AsyncOperation op:
					c.waitCondition = () => op.isDone;
					break;
				}
				return;
			}
			running.Remove(c);
			// a coroutine waiting for this one goes on in the same frame, as in Unity
			foreach (Coroutine w in c.waiters.ToArray())
				if (!w.finished && running.Contains(w) && w.waitCondition != null && w.waitCondition() && !w.owner.destroyed && w.owner.gameObjectRaw.activeInHierarchy)
					Advance(w);
			c.waiters.Clear();
		}

		public static void AddInvoke(MonoBehaviour owner, string method, float time)
			=> invokes.Add(new Invocation { owner = owner, method = method, due = Time.time + time });
		public static void CancelInvoke(MonoBehaviour owner, string method)
		{
			foreach (Invocation i in invokes.ToArray())
				if (i.owner == (object)owner && (method == null || i.method == method)) invokes.Remove(i);
		}
	}

	/// <summary>Unity messages by reflection, whatever their access level.</summary>
	static class Messages
	{
		static readonly Dictionary<(Type, string, int), MethodInfo> cache = new Dictionary<(Type, string, int), MethodInfo>();

		/// <summary>A method with that name taking argCount parameters (0 or 1), declared on the type or a base type.</summary>
		public static MethodInfo Find(Type type, string name, int argCount)
		{
			var key = (type, name, argCount);
			if (cache.TryGetValue(key, out MethodInfo m)) return m;
			for (Type t = type; t != null && t != typeof(object) && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length == argCount && !x.IsGenericMethodDefinition);
			return cache[key] = m;
		}

		/// <summary>Calls the message if the object has it; true if it had it. With a value, a 1-parameter method gets it
		/// (converted when needed); else (or without a value) a parameterless one is called. Exceptions are logged, as Unity does.</summary>
		public static bool Send(Object target, string name, object value)
		{
			MethodInfo m = value == null ? null : Find(target.GetType(), name, 1);
			if (m != null) {
				Type pt = m.GetParameters()[0].ParameterType;
				object arg = value;
				if (arg != null && !pt.IsInstanceOfType(arg)) {
					try { arg = pt.IsEnum ? Enum.ToObject(pt, arg) : Convert.ChangeType(arg, pt); } catch { m = null; }
				}
				if (m != null) { Call(target, m, new[] { arg }); return true; }
			}
			m = Find(target.GetType(), name, 0);
			if (m == null) return false;
			Call(target, m, null);
			return true;
		}

		public static object Call(Object target, MethodInfo m, object[] args)
		{
			try {
				object r = m.Invoke(target, args);
				if (r is IEnumerator e && target is MonoBehaviour mb && !mb.destroyed && mb.gameObjectRaw.activeInHierarchy)
					Coroutines.Start(mb, e);   // IEnumerator Start() and friends run as coroutines
				return r;
			} catch (TargetInvocationException e) {
				LogException(e.InnerException ?? e);
			}
			return null;
		}

		/// <summary>One line: type, message and the top frame (the top one in the game's code when there is one).</summary>
		public static void LogException(Exception e)
		{
			MethodBase[] frames = new System.Diagnostics.StackTrace(e, false).GetFrames().Select(f => f.GetMethod()).Where(m => m != null).ToArray();
			MethodBase mb = frames.FirstOrDefault(m => m.DeclaringType != null && !Serialization.IsLibrary(m.DeclaringType.Assembly)) ?? frames.FirstOrDefault();
			string where = mb == null ? "" : " (at " + (mb.DeclaringType != null ? mb.DeclaringType.Name + "." : "") + mb.Name + ")";
			Debug.LogError(e.GetType().Name + ": " + e.Message + where);
		}
	}

	/// <summary>What Unity's serializer gives a fresh component or ScriptableObject: empty arrays and lists, "" strings,
	/// new instances of [Serializable] classes (recursively); fields of UnityEngine.Object types stay null.</summary>
	static class Serialization
	{
		static readonly Assembly engineAssembly = typeof(Object).Assembly;

#pragma warning disable SYSLIB0050
		public static bool IsNonSerialized(FieldInfo f) => f.IsNotSerialized;
#pragma warning restore SYSLIB0050

		public static bool IsSerializableClass(Type t)
		{
			if (!t.IsClass || t.IsAbstract || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || typeof(Delegate).IsAssignableFrom(t) || t.IsArray)
				return false;
			if (!t.IsDefined(typeof(SerializableAttribute), false)) return false;
			return !IsLibrary(t.Assembly);
		}

		/// <summary>The runtime's and Newtonsoft's assemblies (not the game's or the stand-ins').</summary>
		public static bool IsLibrary(Assembly a)
		{
			string n = a.GetName().Name ?? "";
			return n.StartsWith("System") || n.StartsWith("Microsoft") || n.StartsWith("Newtonsoft") || n == "mscorlib" || n == "netstandard";
		}

		/// <summary>The fields Unity serializes: public or [SerializeField], not [NonSerialized] or readonly; declared
		/// below the engine's own classes unless withEngine.</summary>
		public static IEnumerable<FieldInfo> SerializedFields(Type type, bool withEngine = false)
		{
			for (Type t = type; t != null && t != typeof(object) && (withEngine || t.Assembly != engineAssembly); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if ((f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !IsNonSerialized(f) && !f.IsInitOnly)
						yield return f;
		}

		public static void ApplyDefaults(object target) => Fill(target, new HashSet<object>(ReferenceEqualityComparer.Instance), 0);

		static void Fill(object target, HashSet<object> seen, int depth)
		{
			if (depth > 10 || !seen.Add(target)) return;
			foreach (FieldInfo f in SerializedFields(target.GetType())) {
				Type ft = f.FieldType;
				object v = f.GetValue(target);
				if (v == null) {
					if (ft == typeof(string)) v = "";
					else if (ft.IsArray && ft.GetArrayRank() == 1) v = Array.CreateInstance(ft.GetElementType(), 0);
					else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) v = Activator.CreateInstance(ft);
					else if (IsSerializableClass(ft) && ft.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null && ft != target.GetType())
						v = Activator.CreateInstance(ft, true);
					if (v != null) f.SetValue(target, v);
				}
				if (v != null && IsSerializableClass(v.GetType())) Fill(v, seen, depth + 1);
			}
		}
	}
}
