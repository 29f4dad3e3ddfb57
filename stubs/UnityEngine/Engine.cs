// Stand-in for Unity's player loop (UnityEngine): Time, messages by reflection, coroutines, Invoke, destroys and scene loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Time
	{
		public static float time => (float)Engine.now;
		public static float deltaTime { get; internal set; }
		public static float timeScale { get; set; } = 1;
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float timeSinceLevelLoad => (float)(Engine.now - Engine.levelStart);
		public static int frameCount { get; internal set; }
	}

	public class YieldInstruction { }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float t;
		public WaitForSeconds(float seconds) { t = seconds; }
	}

	/// <summary>
	/// Unlike Unity's class, this one is not an IEnumerator, so it can be yielded but not iterated.
	/// </summary>
	public abstract class CustomYieldInstruction
	{
		public abstract bool keepWaiting { get; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal IEnumerator e;
		internal MonoBehaviour mb;
		internal object wait;
		internal double until;
		internal int frame;
		internal bool done;

		internal void Step()
		{
			try
			{
				done = !e.MoveNext();
			}
			catch (Exception x)
			{
				done = true;
				Debug.LogException(x);
			}
			if (done) return;
			wait = e.Current;
			frame = Time.frameCount;
			if (wait is WaitForSeconds w) until = Engine.now + w.t;
			else if (wait is IEnumerator n) wait = mb.StartCoroutine(n);
		}

		// ph: 0 after Update, 1 end of frame, 2 after a physics step.
		internal bool Ready(int ph)
		{
			if ((wait is WaitForEndOfFrame ? 1 : wait is WaitForFixedUpdate ? 2 : 0) != ph || ph == 0 && frame >= Time.frameCount) return false;
			switch (wait)
			{
				case null: return true;
				case WaitForSeconds _: return Engine.now >= until - Engine.Eps;
				case CustomYieldInstruction c: return !c.keepWaiting;
				case Coroutine c: return c.done;
			}
			var p = wait.GetType().GetProperty("isDone");
			return p == null || (bool)p.GetValue(wait);
		}
	}

	internal static class Engine
	{
		internal const double Eps = 1e-6;
		internal static double now, fixedNow, levelStart;
		internal static bool building, inFrame;
		internal static string scene = "", pending;
		internal static readonly List<GameObject> objs = new List<GameObject>();
		internal static readonly List<Coroutine> cos = new List<Coroutine>();
		internal static readonly List<Inv> invokes = new List<Inv>();
		internal static readonly List<(Object o, double at)> destroys = new List<(Object, double)>();
		internal static readonly List<AsyncOperation> asyncs = new List<AsyncOperation>();
		internal static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
		static readonly Dictionary<(Type, string), (MethodInfo none, MethodInfo one)> methods = new Dictionary<(Type, string), (MethodInfo, MethodInfo)>();

		internal class Inv
		{
			internal MonoBehaviour mb;
			internal string name;
			internal double due;
			internal int frame;
		}

		internal static void Clear()
		{
			foreach (var g in objs)
			{
				g.destroyed = true;
				g.comps.ForEach(c => c.destroyed = true);
			}
			objs.Clear();
			cos.Clear();
			invokes.Clear();
			destroys.Clear();
			asyncs.Clear();
			builders.Clear();
			now = fixedNow = levelStart = 0;
			scene = "";
			pending = null;
		}

		internal static (MethodInfo none, MethodInfo one) Find(Type t, string name)
		{
			if (methods.TryGetValue((t, name), out var r)) return r;
			for (var k = t; k != typeof(MonoBehaviour) && k != typeof(Behaviour) && k != typeof(Component); k = k.BaseType)
				foreach (var m in k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name)
					{
						int n = m.GetParameters().Length;
						if (n == 0) r.none ??= m;
						else if (n == 1) r.one ??= m;
					}
			return methods[(t, name)] = r;
		}

		// Calls the message on c if its type has it; false when it has no such method.
		internal static bool Call(Component c, string name, object arg = null)
		{
			var (none, one) = Find(c.GetType(), name);
			var m = arg != null && one != null ? one : none ?? one;
			if (m == null) return false;
			try
			{
				if (m.Invoke(c, m == one ? new[] { arg } : null) is IEnumerator e && c is MonoBehaviour mb) mb.StartCoroutine(e);
			}
			catch (Exception x)
			{
				Debug.LogException(x is TargetInvocationException t ? t.InnerException : x);
			}
			return true;
		}

		internal static void Refresh(GameObject g)
		{
			if (building) return;
			foreach (var c in g.comps.ToArray()) Refresh(c);
			foreach (var k in g.transform.kids.ToArray()) Refresh(k.go);
		}

		// Brings c's messages in line with its state: Awake once when first live, then OnEnable/OnDisable.
		internal static void Refresh(Component c)
		{
			if (building || c.destroyed) return;
			bool live = c.go.Live;
			if (live && !c.awoken)
			{
				c.awoken = true;
				Call(c, "Awake");
				live = c.go.Live;
			}
			bool want = live && !c.destroyed && (!(c is Behaviour b) || b.en);
			if (want != c.on)
			{
				c.on = want;
				Call(c, want ? "OnEnable" : "OnDisable");
			}
			if (!live) cos.ForEach(r => r.done |= ReferenceEquals(r.mb, c));
		}

		internal static void Kill(Object o)
		{
			if (o is null || o.destroyed) return;
			if (o is GameObject g)
			{
				foreach (var c in g.comps.ToArray()) End(c);
				foreach (var k in g.transform.kids.ToArray()) Kill(k.go);
				g.transform.Attach(null);
				objs.Remove(g);
				g.destroyed = true;
			}
			else if (o is Transform) Debug.LogError("Destroying the transform component is not allowed.");
			else if (o is Component c)
			{
				End(c);
				c.go.comps.Remove(c);
			}
			else o.destroyed = true;
		}

		static void End(Component c)
		{
			if (c.on)
			{
				c.on = false;
				Call(c, "OnDisable");
			}
			if (c.awoken) Call(c, "OnDestroy");
			c.destroyed = true;
		}

		internal static GameObject CloneTree(GameObject s, Dictionary<object, object> map)
		{
			var pairs = new List<(Component, Component)>();
			var g = Copy(s, map, pairs);
			foreach (var (a, b) in pairs)
			{
				bool stub = a.GetType().Assembly == typeof(Object).Assembly;
				for (var t = a.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
					foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (stub || (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly && Serialized(f.FieldType))
							f.SetValue(b, Remap(f.GetValue(a), map));
			}
			return g;
		}

		static GameObject Copy(GameObject s, Dictionary<object, object> map, List<(Component, Component)> pairs)
		{
			var g = new GameObject(s.name) { tag = s.tag, layer = s.layer, self = s.self };
			Transform t = g.transform, st = s.transform;
			map[s] = g;
			map[st] = t;
			t.lp = st.lp;
			t.lr = st.lr;
			t.ls = st.ls;
			foreach (var c in s.comps)
				if (!(c is Transform))
				{
					var n = (Component)Activator.CreateInstance(c.GetType(), true);
					n.go = g;
					g.comps.Add(n);
					if (c is Behaviour b) ((Behaviour)n).en = b.en;
					map[c] = n;
					pairs.Add((c, n));
				}
			foreach (var k in st.kids) Copy(k.go, map, pairs).transform.Attach(t);
			return g;
		}

		static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
		static bool Serialized(Type t) => t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.IsArray || IsList(t) || t.IsDefined(typeof(SerializableAttribute), false);

		static object Remap(object v, Dictionary<object, object> map)
		{
			switch (v)
			{
				case Object o: return map.TryGetValue(o, out var r) ? r : o;
				case Array a when a.Rank == 1:
					var na = (Array)a.Clone();
					for (int i = 0; i < na.Length; i++) na.SetValue(Remap(a.GetValue(i), map), i);
					return na;
				case IList l when IsList(v.GetType()):
					var nl = (IList)Activator.CreateInstance(v.GetType());
					foreach (var x in l) nl.Add(Remap(x, map));
					return nl;
			}
			// A [Serializable] class instance comes back as the same reference, so the clone and
			// the original share it, while Unity gives the clone its own copy.
			return v;
		}

		static IEnumerable<Component> Comps() => objs.ToArray().SelectMany(g => g.comps.ToArray());

		static void Each(string m)
		{
			foreach (var c in Comps())
				if (c.on && c.started && !c.destroyed) Call(c, m);
		}

		static void Tick(int ph)
		{
			foreach (var c in cos.ToArray())
				if (!c.done && c.mb.destroyed) c.done = true;
				else if (!c.done && c.Ready(ph)) c.Step();
			cos.RemoveAll(c => c.done);
		}

		internal static void PauseAll(bool paused)
		{
			foreach (var c in Comps())
				if (!c.destroyed && c.go.Live) Call(c, "OnApplicationPause", paused);
		}

		internal static void Frame(float dt)
		{
			inFrame = true;
			try
			{
				Time.frameCount++;
				float s = dt * Time.timeScale, f = Time.fixedDeltaTime;
				Time.deltaTime = s;
				now += s;
				for (bool more = true; more;)
				{
					more = false;
					foreach (var c in Comps())
						if (c.on && !c.started && !c.destroyed)
						{
							c.started = more = true;
							Call(c, "Start");
						}
				}
				// Fixed steps catch up with no cap, so dt 1 with a fixed step of 0.02 runs 50
				// FixedUpdates in one frame; Unity limits this catch-up with
				// Time.maximumDeltaTime.
				while (f > 0 && fixedNow + f <= now + Eps)
				{
					fixedNow += f;
					Time.deltaTime = f;
					Each("FixedUpdate");
					Physics.Simulate(f);
					Tick(2);
				}
				Time.deltaTime = s;
				Each("Update");
				foreach (var i in invokes.ToArray())
				{
					if (i.mb.destroyed) invokes.Remove(i);
					if (!invokes.Contains(i) || i.frame >= Time.frameCount || now < i.due - Eps) continue;
					invokes.Remove(i);
					if (!Call(i.mb, i.name)) Debug.LogError("Trying to Invoke method: " + i.mb.GetType().Name + "." + i.name + " couldn't be called.");
				}
				Tick(0);
				Each("LateUpdate");
				Tick(1);
				// Due destroys run after the end-of-frame coroutines, while Unity destroys objects
				// before rendering and so before WaitForEndOfFrame resumes.
				var due = destroys.FindAll(d => now >= d.at - Eps);
				destroys.RemoveAll(d => now >= d.at - Eps);
				due.ForEach(d => Kill(d.o));
				var loading = asyncs.Where(a => a.progress >= 0.9f).ToList();
				foreach (var a in asyncs)
				{
					// Progress rises by a fixed 0.3 per frame up to 0.9, whatever the scene: 0.3,
					// 0.6, 0.9, and then the scene loads on the fourth frame. In Unity, progress
					// follows the real loading work.
					a.progress = Math.Min(0.9f, a.progress + 0.3f);
					if (loading.Contains(a)) pending = a.scene;
				}
				asyncs.RemoveAll(loading.Contains);
				if (pending != null) Load(pending);
				loading.ForEach(a => a.Done());
			}
			finally
			{
				inFrame = false;
				Input.EndFrame();
			}
		}

		internal static void RequestLoad(string name)
		{
			if (inFrame) pending = name;
			else Load(name);
		}

		internal static void Load(string name)
		{
			pending = null;
			foreach (var g in objs.ToArray())
				if (!g.destroyed && g.transform.p is null && !g.prefab && !g.keep) Kill(g);
			scene = name;
			levelStart = now;
			Host.LoadedScenes.Add(name);
			// A name with no registered builder still unloads the old scene and leaves an empty
			// one, while Unity reports an error for a scene missing from the build and keeps the
			// current one.
			if (!builders.TryGetValue(name, out var build)) return;
			building = true;
			try
			{
				build();
			}
			finally
			{
				building = false;
			}
			foreach (var c in Comps()) Refresh(c);
		}
	}
}
