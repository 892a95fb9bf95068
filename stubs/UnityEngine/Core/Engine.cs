// The stand-in's own runtime, doing the engine's part: the scene's objects, messages by name, the
// fixed-step frame loop with coroutines and Invoke, destruction, and scene loading. The host and tests
// drive it through Boot, Step and Run.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class SceneSetup
	{
		public string Name;
		public string[] Roots;

		public SceneSetup(string name, params string[] roots)
		{
			Name = name;
			Roots = roots;
		}
	}

	public static class Engine
	{
		class Invocation
		{
			public MonoBehaviour Target;
			public string Method;
			public float At;
			public float Rate;
		}

		class PendingDestroy
		{
			public Object Target;
			public float At;
		}

		public static List<SceneSetup> Scenes = new List<SceneSetup>();
		public static bool QuitRequested;
		internal static int PendingLevel = -1;
		internal static bool BuildingTemplate;
		internal static bool Suspended;

		static readonly List<GameObject> scene = new List<GameObject>();
		static readonly List<Component> behaviours = new List<Component>();
		static readonly List<Component> pendingStart = new List<Component>();
		static readonly HashSet<Component> started = new HashSet<Component>(ReferenceEqualityComparer.Instance);
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Invocation> invocations = new List<Invocation>();
		static readonly List<PendingDestroy> destroys = new List<PendingDestroy>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		public static void Boot()
		{
			Reset();
			LoadLevelNow(0, true);
		}

		public static void Reset()
		{
			foreach (GameObject go in SceneObjects())
				if (go.transform.parent == null)
					DestroyNow(go);
			scene.Clear();
			behaviours.Clear();
			pendingStart.Clear();
			started.Clear();
			coroutines.Clear();
			invocations.Clear();
			destroys.Clear();
			Resources.ClearCache();
			PendingLevel = -1;
			QuitRequested = false;
			Suspended = false;
			Time.time = 0f;
			Time.realtimeSinceStartup = 0f;
			Time.timeSinceLevelLoad = 0f;
			Time.frameCount = 0;
			Time.timeScale = 1f;
			Random.seed = 0;
		}

		public static void Run(int frames)
		{
			for (int i = 0; i < frames && !QuitRequested; i++)
				Step();
		}

		public static bool RunUntil(Func<bool> condition, int maxFrames)
		{
			for (int i = 0; i < maxFrames; i++)
			{
				if (condition())
					return true;
				Step();
			}
			return condition();
		}

		public static void Step()
		{
			Time.frameCount++;
			Time.deltaTime = Time.fixedDeltaTime * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.timeSinceLevelLoad += Time.deltaTime;
			Time.realtimeSinceStartup += Time.fixedDeltaTime;

			RunStarts();
			CallAll("FixedUpdate");
			Physics.Simulate(Time.deltaTime);
			RunStarts();
			CallAll("Update");
			RunInvokes();
			RunCoroutines();
			CallAll("LateUpdate");

			RunDestroys();
			Input.EndFrame();
			if (PendingLevel >= 0)
			{
				int level = PendingLevel;
				PendingLevel = -1;
				LoadLevelNow(level, false);
			}
		}

		internal static IEnumerable<GameObject> SceneObjects()
		{
			return scene.ToArray();
		}

		internal static void Register(GameObject go)
		{
			scene.Add(go);
		}

		internal static void RegisterComponent(Component c)
		{
			behaviours.Add(c);
		}

		// Lifecycle

		internal static void Activate(GameObject go)
		{
			if (!go.inScene || Suspended)
				return;
			foreach (Component c in go.components.ToArray())
				if (!c.destroyed && go.activeInHierarchy)
					Awaken(c);
			foreach (Transform child in go.transform.children.ToArray())
				if (child.gameObject.activeSelf)
					Activate(child.gameObject);
		}

		internal static void Awaken(Component c)
		{
			if (!c.awoken)
			{
				c.awoken = true;
				Send(c, "Awake", null);
			}
			Behaviour b = c as Behaviour;
			if (b != null && b.enabledRaw && !c.destroyed)
				Send(c, "OnEnable", null);
			if (c is MonoBehaviour && !started.Contains(c) && !pendingStart.Contains(c))
				pendingStart.Add(c);
		}

		internal static void Deactivate(GameObject go)
		{
			if (!go.inScene)
				return;
			foreach (Transform child in go.transform.children.ToArray())
				if (child.gameObject.activeSelf)
					Deactivate(child.gameObject);
			foreach (Component c in go.components.ToArray())
			{
				Behaviour b = c as Behaviour;
				if (b != null && b.enabledRaw && c.awoken)
					Send(c, "OnDisable", null);
				if (c is MonoBehaviour)
					StopCoroutines((MonoBehaviour)c, null);
			}
		}

		static bool Runs(Component c)
		{
			Behaviour b = c as Behaviour;
			return !c.destroyed && !c.doomed && !c.owner.doomed && c.awoken && b != null && b.enabledRaw && c.owner.activeInHierarchy;
		}

		static void RunStarts()
		{
			while (true)
			{
				Component next = pendingStart.Find(Runs);
				if (next == null)
					break;
				RemoveRef(pendingStart, next);
				started.Add(next);
				Send(next, "Start", null);
			}
			pendingStart.RemoveAll(c => c.destroyed);
		}

		static void CallAll(string message)
		{
			foreach (Component c in behaviours.ToArray())
				if (started.Contains(c) && Runs(c) && FindMethod(c.GetType(), message) != null)
					Send(c, message, null);
		}

		// Messages

		internal static MethodInfo FindMethod(Type type, string name)
		{
			string key = type.FullName + ":" + name;
			MethodInfo m;
			if (methods.TryGetValue(key, out m))
				return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				foreach (MethodInfo candidate in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (candidate.Name == name && candidate.GetParameters().Length <= 1 && !candidate.IsGenericMethod)
					{
						m = candidate;
						if (candidate.GetParameters().Length == 0)
							break;
					}
			methods[key] = m;
			return m;
		}

		internal static bool Send(Component c, string name, object arg)
		{
			if (FindMethod(c.GetType(), name) == null)
				return false;
			object result = Call(c, name, arg, false);
			IEnumerator routine = result as IEnumerator;
			if (routine != null && c is MonoBehaviour)
				StartCoroutine((MonoBehaviour)c, routine, name);
			return true;
		}

		internal static object Call(Component c, string name, object arg, bool logMissing)
		{
			MethodInfo m = FindMethod(c.GetType(), name);
			if (m == null)
			{
				if (logMissing)
					Debug.LogError("Method " + name + " not found on " + c.GetType().Name);
				return null;
			}
			ParameterInfo[] ps = m.GetParameters();
			object[] args = ps.Length == 0 ? null : new object[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
			try
			{
				return m.Invoke(c, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
				return null;
			}
			catch (ArgumentException e)
			{
				Debug.LogException(e);
				return null;
			}
		}

		internal static bool SendToObject(GameObject go, string name, object arg)
		{
			if (go.inScene && !go.activeInHierarchy)
				return false;
			bool received = false;
			foreach (Component c in go.components.ToArray())
				if (!c.destroyed)
					received |= Send(c, name, arg);
			return received;
		}

		// Coroutines and Invoke

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
		{
			Coroutine co = new Coroutine(owner, routine, method);
			if (owner.gameObject.inScene && !owner.gameObject.activeInHierarchy)
			{
				Debug.LogWarning("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				co.done = true;
				return co;
			}
			coroutines.Add(co);
			Advance(co);
			return co;
		}

		static void Advance(Coroutine co)
		{
			co.steppedFrame = Time.frameCount;
			while (co.stack.Count > 0)
			{
				IEnumerator top = co.stack.Peek();
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					co.stack.Clear();
					break;
				}
				if (!moved)
				{
					co.stack.Pop();
					continue;
				}
				object current = top.Current;
				if (current is IEnumerator)
				{
					co.stack.Push((IEnumerator)current);
					continue;
				}
				co.waitFor = current;
				if (current is WaitForSeconds)
					co.resumeAt = Time.time + ((WaitForSeconds)current).seconds;
				return;
			}
			co.done = true;
			coroutines.Remove(co);
		}

		static bool Ready(Coroutine co)
		{
			if (co.waitFor is WaitForSeconds)
				return Time.time >= co.resumeAt;
			if (co.waitFor is YieldInstruction)
				return !((YieldInstruction)co.waitFor).KeepWaiting && co.steppedFrame < Time.frameCount;
			return co.steppedFrame < Time.frameCount;
		}

		static void RunCoroutines()
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done)
					continue;
				if (co.owner == null)
				{
					co.done = true;
					coroutines.Remove(co);
				}
				else if (Ready(co))
					Advance(co);
			}
		}

		internal static void StopCoroutines(MonoBehaviour owner, string method)
		{
			foreach (Coroutine co in coroutines.ToArray())
				if (ReferenceEquals(co.owner, owner) && (method == null || co.method == method))
				{
					co.done = true;
					coroutines.Remove(co);
				}
		}

		internal static void AddInvoke(MonoBehaviour target, string method, float time, float rate)
		{
			invocations.Add(new Invocation { Target = target, Method = method, At = Time.time + time, Rate = rate });
		}

		internal static void CancelInvoke(MonoBehaviour target, string method)
		{
			invocations.RemoveAll(i => ReferenceEquals(i.Target, target) && (method == null || i.Method == method));
		}

		internal static bool IsInvoking(MonoBehaviour target, string method)
		{
			return invocations.Exists(i => ReferenceEquals(i.Target, target) && (method == null || i.Method == method));
		}

		static void RunInvokes()
		{
			foreach (Invocation inv in invocations.ToArray())
			{
				if (!invocations.Contains(inv) || Time.time < inv.At)
					continue;
				if (inv.Target == null)
				{
					invocations.Remove(inv);
					continue;
				}
				if (inv.Rate > 0f)
					inv.At += inv.Rate;
				else
					invocations.Remove(inv);
				Send(inv.Target, inv.Method, null);
			}
		}

		// Destruction

		internal static void ScheduleDestroy(Object obj, float t)
		{
			// as in Unity, what is destroyed this frame gets no more Start or Update
			if (t <= 0f)
				obj.doomed = true;
			destroys.Add(new PendingDestroy { Target = obj, At = Time.time + t });
		}

		static void RunDestroys()
		{
			foreach (PendingDestroy d in destroys.ToArray())
				if (d.At <= Time.time)
				{
					destroys.Remove(d);
					if (d.Target != null)
						DestroyNow(d.Target);
				}
		}

		internal static void DestroyNow(Object obj)
		{
			GameObject go = obj as GameObject;
			Component c = obj as Component;
			if (go != null)
			{
				if (go.inScene && go.activeInHierarchy)
					Deactivate(go);
				if (go.transform.parent != null)
					RemoveRef(go.transform.parent.children, go.transform);
				DestroyTree(go);
			}
			else if (c is Transform)
				Debug.LogError("Can't destroy Transform component of '" + c.name + "'");
			else if (c != null)
			{
				Behaviour b = c as Behaviour;
				if (b != null && b.enabledRaw && c.awoken && c.owner.inScene && c.owner.activeInHierarchy)
					Send(c, "OnDisable", null);
				Forget(c);
				RemoveRef(c.owner.components, c);
			}
			else
				obj.destroyed = true;
		}

		static void DestroyTree(GameObject go)
		{
			foreach (Transform child in go.transform.children.ToArray())
				DestroyTree(child.gameObject);
			go.transform.children.Clear();
			foreach (Component c in go.components.ToArray())
				Forget(c);
			go.destroyed = true;
			RemoveRef(scene, go);
		}

		static void Forget(Component c)
		{
			if (c.awoken)
				Send(c, "OnDestroy", null);
			c.destroyed = true;
			RemoveRef(behaviours, c);
			RemoveRef(pendingStart, c);
			started.Remove(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
			{
				StopCoroutines(mb, null);
				CancelInvoke(mb, null);
			}
		}

		// Destroyed objects equal each other under Unity's null rule, so the engine's own lists
		// remove by reference.
		internal static void RemoveRef<T>(List<T> list, T item) where T : class
		{
			int index = list.FindIndex(x => ReferenceEquals(x, item));
			if (index >= 0)
				list.RemoveAt(index);
		}

		// Scenes

		static void LoadLevelNow(int index, bool first)
		{
			if (index < 0 || index >= Scenes.Count)
			{
				Debug.LogError("Level " + index + " is not in the build settings");
				return;
			}
			foreach (GameObject go in SceneObjects())
				if (!go.destroyed && go.transform.parent == null && !go.keepOnLoad)
					DestroyNow(go);
			Application.loadedLevel = index;
			Application.loadedLevelName = Scenes[index].Name;
			Time.timeSinceLevelLoad = 0f;

			List<GameObject> roots = new List<GameObject>();
			Suspended = true;
			foreach (string path in Scenes[index].Roots)
			{
				GameObject template = Resources.Load(path, typeof(GameObject)) as GameObject;
				if (template == null)
				{
					Debug.LogError("Scene root '" + path + "' is not in Resources");
					continue;
				}
				GameObject root = (GameObject)Object.Instantiate(template);
				root.name = template.name;
				roots.Add(root);
			}
			Suspended = false;
			foreach (GameObject root in roots)
				if (root.activeSelf)
					Activate(root);
			if (!first)
				foreach (GameObject go in SceneObjects())
					if (go.activeInHierarchy)
						SendToObject(go, "OnLevelWasLoaded", index);
		}
	}
}
