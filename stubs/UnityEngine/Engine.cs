// Host side of the engine stand-in (not a Unity class): the player loop that Unity runs. RunFrame
// plays one frame: Start, Update, Invoke, coroutines, animations, LateUpdate, camera callbacks,
// end-of-frame coroutines and destruction. Clear empties the scene for the next test.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Animation> animations = new List<Animation>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<MonoBehaviour, KeyValuePair<string, float>>> invokes = new List<KeyValuePair<MonoBehaviour, KeyValuePair<string, float>>>();
		static readonly List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<Tuple<Type, string, bool>, MethodInfo> methods = new Dictionary<Tuple<Type, string, bool>, MethodInfo>();
		static int frame;
		static bool endOfFrame;

		/// <summary>Keys held down this frame (Input.GetKey).</summary>
		public static readonly HashSet<KeyCode> keysHeld = new HashSet<KeyCode>();
		/// <summary>What Application.platform answers.</summary>
		public static RuntimePlatform platform = RuntimePlatform.Android;
		/// <summary>Set when the game called Application.Quit.</summary>
		public static bool quitRequested;

		/// <summary>
		/// Unlike Unity's loop, this frame runs no FixedUpdate or physics step and calls no OnGUI,
		/// and deltaTime is not capped at a maximum.
		/// </summary>
		public static void RunFrame(float seconds)
		{
			frame++;
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.realtimeSinceStartup += seconds;
			foreach (MonoBehaviour mb in Live())
				if (!mb.started) { mb.started = true; Call(mb, "Start"); }
			foreach (MonoBehaviour mb in Live()) Call(mb, "Update");
			foreach (var inv in invokes.ToArray())
				if (inv.Value.Value <= Time.time && invokes.Remove(inv) && inv.Key) Call(inv.Key, inv.Value.Key);
			RunCoroutines();
			foreach (Animation a in animations.Where(a => a && a.enabled && a.gameObject.activeInHierarchy).ToArray())
				a.Advance(Time.deltaTime);
			foreach (MonoBehaviour mb in Live()) Call(mb, "LateUpdate");
			// Only OnPreCull and then OnPostRender are called here, with no OnPreRender between
			// them as Unity calls on a camera's scripts.
			foreach (MonoBehaviour mb in Live().Where(m => m.GetComponent<Camera>() is Camera c && c.enabled).ToArray())
			{
				Call(mb, "OnPreCull");
				Call(mb, "OnPostRender");
			}
			endOfFrame = true;
			RunCoroutines();
			endOfFrame = false;
			foreach (var d in doomed.ToArray())
				if (d.Value <= Time.time && doomed.Remove(d)) DestroyNow(d.Key);
		}

		public static void Clear()
		{
			foreach (GameObject go in objects.ToArray())
				if (go && go.transform.parent == null) DestroyNow(go);
			objects.Clear(); behaviours.Clear(); animations.Clear(); coroutines.Clear(); invokes.Clear(); doomed.Clear();
			Time.time = Time.deltaTime = Time.realtimeSinceStartup = 0f;
			Time.timeScale = 1f;
			keysHeld.Clear();
			platform = RuntimePlatform.Android;
			quitRequested = false;
			Screen.SetResolution(1280, 720, true);
		}

		static MonoBehaviour[] Live()
		{
			return behaviours.Where(mb => mb && mb.awoken && mb.enabled && mb.gameObject.activeInHierarchy).ToArray();
		}

		internal static void Wake(MonoBehaviour mb)
		{
			if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
			if (mb && mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, "OnEnable");
		}

		/// <summary>Calls a method by name, public or not, with the value where it takes one; one
		/// that returns IEnumerator starts as a coroutine. False where the behaviour has none.</summary>
		internal static bool Call(MonoBehaviour mb, string name, object value = null)
		{
			var key = Tuple.Create(mb.GetType(), name, value == null);
			MethodInfo m;
			if (!methods.TryGetValue(key, out m))
				for (Type t = mb.GetType(); m == null && t != null; t = t.BaseType)
					methods[key] = m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.Where(x => x.Name == name && x.GetParameters().Length <= 1)
						.OrderBy(x => x.GetParameters().Length == (value == null ? 0 : 1) ? 0 : 1).FirstOrDefault();
			if (m == null) return false;
			ParameterInfo[] ps = m.GetParameters();
			try
			{
				object result = m.Invoke(mb, ps.Length == 0 ? null : new[] { ps[0].ParameterType.IsInstanceOfType(value) || value == null ? value : Convert.ChangeType(value, ps[0].ParameterType) });
				if (result is IEnumerator routine) StartCoroutine(mb, routine);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogError(e.InnerException.GetType().Name + ": " + e.InnerException.Message + "\n" + e.InnerException.StackTrace);
			}
			return true;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var co = new Coroutine { owner = owner, routine = routine };
			coroutines.Add(co);
			Step(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour mb) { coroutines.RemoveAll(c => c.owner == (object)mb); }

		static void RunCoroutines()
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done || !coroutines.Contains(co)) continue;
				if (!co.owner || !co.owner.gameObject.activeInHierarchy) { coroutines.Remove(co); continue; }
				object w = co.waitFor;
				bool ready = w is WaitForEndOfFrame ? endOfFrame && co.frame <= frame
					: w is WaitForSeconds ws ? !endOfFrame && Time.time >= ws.seconds
					: w is Coroutine other ? other.done
					: !endOfFrame && co.frame < frame;
				if (ready) Step(co);
			}
		}

		static void Step(Coroutine co)
		{
			bool more;
			try { more = co.routine.MoveNext(); }
			catch (Exception e)
			{
				Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
				more = false;
			}
			if (!more) { co.done = true; coroutines.Remove(co); return; }
			object w = co.routine.Current;
			// WaitForSeconds counts from now in game time.
			co.waitFor = w is WaitForSeconds ws ? new WaitForSeconds(Time.time + ws.seconds) : w;
			co.frame = frame;
		}

		internal static void AddInvoke(MonoBehaviour mb, string name, float due)
		{
			invokes.Add(new KeyValuePair<MonoBehaviour, KeyValuePair<string, float>>(mb, new KeyValuePair<string, float>(name, due)));
		}

		internal static void ScheduleDestroy(Object obj, float when) { doomed.Add(new KeyValuePair<Object, float>(obj, when)); }

		internal static void DestroyNow(Object obj)
		{
			if (!obj) return;
			if (obj is GameObject go)
			{
				foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
				foreach (Component c in go.components.ToArray()) if (!(c is Transform)) DestroyNow(c);
				go.transform.AttachTo(null);
				go.destroyed = go.transform.destroyed = true;
				objects.Remove(go);
			}
			else if (obj is Component c)
			{
				if (c is Transform) return;
				if (c is MonoBehaviour mb)
				{
					if (mb.awoken && mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, "OnDisable");
					if (mb.awoken) Call(mb, "OnDestroy");
					StopCoroutines(mb);
					behaviours.Remove(mb);
				}
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				if (c is Animation a) animations.Remove(a);
			}
			else obj.destroyed = true;
		}
	}
}
