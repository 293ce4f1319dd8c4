/*
 * The host's side of the Unity engine stand-in, and the engine's own bookkeeping. The host gives
 * the build list (AddScene, in build index order, each with the code that builds that scene),
 * makes prefabs, steps frames and sets the input. A frame advances Time.time by FixedStep times
 * Time.timeScale; as in Unity, FixedUpdate and the trigger checks run once for every FixedStep of
 * that scaled time (so not at time scale 0), with Time.deltaTime at FixedStep. Then come Update,
 * due Invoke calls, coroutines and LateUpdate; Start runs before a behaviour's first update.
 * Errors thrown by the game's scripts are printed and kept, as Unity logs them and goes on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public const float FixedStep = 0.02f;

		/// <summary>
		/// Everything Debug printed, and the errors thrown by the game's scripts.
		/// </summary>
		public static readonly List<string> Printed = new List<string>();
		public static readonly List<Exception> Exceptions = new List<Exception>();
		public static bool Echo = true;
		public static bool QuitRequested;

		private static readonly List<string> sceneNames = new List<string>();
		private static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
		private static readonly List<GameObject> objects = new List<GameObject>();
		private static readonly List<Invocation> invocations = new List<Invocation>();
		private static readonly List<Routine> routines = new List<Routine>();
		private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		private static List<(Collider, Collider)> touching = new List<(Collider, Collider)>();
		private static bool building;
		private static bool mouseHeld;
		private static double clock;
		private static double fixedClock;
		private static int frame;

		static Engine()
		{
			Reset();
		}

		/// <summary>
		/// Unloads every object, kept ones too, drops the scenes, timers and input, and starts the
		/// clock again.
		/// </summary>
		public static void Reset()
		{
			objects.FindAll(go => go.transform.parent == null).ForEach(Destroy);
			invocations.Clear();
			routines.Clear();
			touching.Clear();
			sceneNames.Clear();
			builders.Clear();
			Printed.Clear();
			Exceptions.Clear();
			QuitRequested = false;
			clock = 0;
			fixedClock = 0;
			frame = 0;
			Time.time = 0f;
			Time.deltaTime = 0f;
			Time.timeScale = 1f;
			Input.keyDown = KeyCode.None;
			Input.mouseDown = Input.mouseUp = mouseHeld = false;
			Application.loadedLevel = 0;
			Application.loadedLevelName = null;
		}

		public static void AddScene(string name, Action build)
		{
			sceneNames.Add(name);
			builders[name] = build;
		}

		/// <summary>
		/// An object outside the scene, for Instantiate to copy in.
		/// </summary>
		public static GameObject NewPrefab(string name)
		{
			GameObject go = new GameObject(name);
			MakePrefab(go);
			return go;
		}

		/// <summary>
		/// The key counts as pressed in the next frame.
		/// </summary>
		public static void PressKey(KeyCode key)
		{
			Input.keyDown = key;
		}

		public static void SetMouse(bool down, Vector3 position)
		{
			Input.mousePosition = position;
			Input.mouseDown |= down && !mouseHeld;
			Input.mouseUp |= !down && mouseHeld;
			mouseHeld = down;
		}

		/// <summary>
		/// Steps frames for the given seconds of unscaled time.
		/// </summary>
		public static void Run(float seconds)
		{
			Step((int)Math.Ceiling(seconds / FixedStep - 1e-4));
		}

		public static void Step(int frames = 1)
		{
			for (int i = 0; i < frames && !QuitRequested; i++)
			{
				frame++;
				clock += FixedStep * Time.timeScale;
				while (fixedClock + FixedStep <= clock + 1e-6)
				{
					fixedClock += FixedStep;
					Time.time = (float)fixedClock;
					Time.deltaTime = FixedStep;
					RunPhase("FixedUpdate");
					CheckTriggers();
				}
				Time.time = (float)clock;
				Time.deltaTime = FixedStep * Time.timeScale;
				RunPhase("Update");
				RunInvocations();
				RunRoutines();
				RunPhase("LateUpdate");
				Input.keyDown = KeyCode.None;
				Input.mouseDown = Input.mouseUp = false;
			}
		}

		internal static void Print(object message)
		{
			string text = message == null ? "Null" : message.ToString();
			Printed.Add(text);
			if (Echo)
			{
				Console.WriteLine(text);
			}
		}

		internal static GameObject[] SceneObjects()
		{
			return objects.ToArray();
		}

		internal static void Register(GameObject go)
		{
			objects.Add(go);
		}

		internal static void MakePrefab(GameObject go)
		{
			go.prefab = true;
			objects.Remove(go);
			foreach (Transform child in go.transform.children)
			{
				MakePrefab(child.gameObject);
			}
		}

		internal static void LoadScene(string name)
		{
			int index = sceneNames.IndexOf(name);
			if (index < 0)
			{
				Print("Error: scene " + name + " is not in the build list");
				return;
			}
			objects.FindAll(go => go.transform.parent == null && !go.persistent).ForEach(Destroy);
			Application.loadedLevel = index;
			Application.loadedLevelName = name;
			building = true;
			try
			{
				builders[name]();
			}
			finally
			{
				building = false;
			}
			foreach (GameObject go in SceneObjects())
			{
				Array.ForEach(go.components.ToArray(), Awaken);
			}
		}

		/// <summary>
		/// Awake, then OnEnable when active, once the component is in a built scene. At a scene
		/// load every object of the scene gets Awake, inactive ones too.
		/// </summary>
		internal static void Awaken(Component component)
		{
			if (building || component.awoken || component.destroyed || component.gameObject.prefab)
			{
				return;
			}
			component.awoken = true;
			Call(component, "Awake");
			if (component is Behaviour behaviour && behaviour.isActiveAndEnabled)
			{
				Call(behaviour, "OnEnable");
			}
		}

		internal static void EnableChanged(Behaviour behaviour)
		{
			if (behaviour.awoken)
			{
				Call(behaviour, behaviour.isActiveAndEnabled ? "OnEnable" : "OnDisable");
			}
		}

		internal static GameObject Clone(GameObject original, Vector3 position, Quaternion rotation)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject copy = CloneTree(original, null, map);
			copy.name = original.name + "(Clone)";
			foreach (Object clone in map.Values)
			{
				for (Type t = clone.GetType(); clone is Component && t != typeof(Component); t = t.BaseType)
				{
					foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (field.GetValue(clone) is Object value && map.TryGetValue(value, out Object mapped))
						{
							field.SetValue(clone, mapped);
						}
					}
				}
			}
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			foreach (Object clone in new List<Object>(map.Values))
			{
				if (clone is Component component && !(clone is Transform))
				{
					Awaken(component);
				}
			}
			return copy;
		}

		private static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name);
			copy.tag = source.tag;
			copy.SetActive(source.activeSelf);
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.parent = parent;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localScale = source.transform.localScale;
			copy.transform.rotation = source.transform.rotation;
			foreach (Component component in source.components.FindAll(c => !c.destroyed))
			{
				Component clone = component.CloneFor(copy);
				if (clone is Behaviour behaviour)
				{
					behaviour.startDone = false;
				}
				map[component] = clone;
			}
			foreach (Transform child in source.transform.children.ToArray())
			{
				CloneTree(child.gameObject, copy.transform, map);
			}
			return copy;
		}

		internal static void Destroy(Object target)
		{
			if (target == null)
			{
				return;
			}
			if (target is GameObject go)
			{
				List<Behaviour> behaviours = new List<Behaviour>();
				go.CollectBehaviours(behaviours);
				behaviours.FindAll(b => b.awoken && b.isActiveAndEnabled).ForEach(b => Call(b, "OnDisable"));
				MarkDestroyed(go);
				if (go.transform.parent != null)
				{
					go.transform.parent.children.Remove(go.transform);
				}
			}
			else
			{
				Component component = (Component)target;
				if (component is Behaviour b && b.awoken && b.isActiveAndEnabled)
				{
					Call(b, "OnDisable");
				}
				component.destroyed = true;
				component.gameObject.components.Remove(component);
			}
		}

		private static void MarkDestroyed(GameObject go)
		{
			go.destroyed = true;
			go.components.ForEach(c => c.destroyed = true);
			objects.Remove(go);
			foreach (Transform child in go.transform.children)
			{
				MarkDestroyed(child.gameObject);
			}
		}

		/// <summary>
		/// Calls a method by name, public or not, declared on the component's class or a base class.
		/// Returns what it returned, or null when there is no such method.
		/// </summary>
		internal static object Call(Component component, string methodName, object value = null)
		{
			Type type = component.GetType();
			if (!methods.TryGetValue((type, methodName), out MethodInfo method))
			{
				for (Type t = type; t != null && method == null; t = t.BaseType)
				{
					foreach (MethodInfo candidate in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (candidate.Name == methodName && candidate.GetParameters().Length <= 1)
						{
							method = candidate;
							break;
						}
					}
				}
				methods[(type, methodName)] = method;
			}
			if (method == null)
			{
				return null;
			}
			try
			{
				return method.Invoke(component, method.GetParameters().Length == 0 ? null : new[] { value });
			}
			catch (TargetInvocationException e)
			{
				Fail(e.InnerException, type.Name + "." + methodName);
				return null;
			}
		}

		private static void Fail(Exception e, string where)
		{
			Exceptions.Add(e);
			Print("Error: " + where + " threw " + e);
		}

		private static void RunPhase(string message)
		{
			foreach (GameObject go in SceneObjects())
			{
				foreach (Component component in go.components.ToArray())
				{
					if (component is MonoBehaviour behaviour && behaviour.awoken && behaviour.isActiveAndEnabled)
					{
						if (!behaviour.startDone)
						{
							behaviour.startDone = true;
							Call(behaviour, "Start");
						}
						if (behaviour.isActiveAndEnabled)
						{
							Call(behaviour, message);
						}
					}
				}
			}
		}

		/// <summary>
		/// A controller, or a collider whose object has a Rigidbody, touching an enabled trigger
		/// collider: both objects get OnTriggerEnter once, OnTriggerStay each step and
		/// OnTriggerExit when apart.
		/// </summary>
		private static void CheckTriggers()
		{
			List<Collider> colliders = new List<Collider>();
			foreach (GameObject go in objects)
			{
				if (go.activeInHierarchy)
				{
					colliders.AddRange(go.components.FindAll(c => c is Collider).ConvertAll(c => (Collider)c).FindAll(c => c.enabled));
				}
			}
			List<(Collider, Collider)> now = new List<(Collider, Collider)>();
			foreach (Collider mover in colliders)
			{
				if (mover is CharacterController || mover.gameObject.GetComponent<Rigidbody>() != null)
				{
					foreach (Collider trigger in colliders)
					{
						if (trigger.isTrigger && trigger.gameObject != mover.gameObject && mover.Overlaps(trigger)
							&& !now.Contains((trigger, mover)) && !now.Contains((mover, trigger)))
						{
							now.Add((trigger, mover));
						}
					}
				}
			}
			List<(Collider, Collider)> before = touching;
			touching = now;
			foreach ((Collider a, Collider b) in now)
			{
				string message = before.Contains((a, b)) || before.Contains((b, a)) ? "OnTriggerStay" : "OnTriggerEnter";
				Touch(a, b, message);
				Touch(b, a, message);
			}
			foreach ((Collider a, Collider b) in before)
			{
				if (!now.Contains((a, b)) && !now.Contains((b, a)))
				{
					Touch(a, b, "OnTriggerExit");
					Touch(b, a, "OnTriggerExit");
				}
			}
		}

		private static void Touch(Collider receiver, Collider other, string message)
		{
			if (receiver.gameObject.activeInHierarchy && other.gameObject.activeInHierarchy && receiver.enabled && other.enabled)
			{
				receiver.gameObject.SendMessage(message, other);
			}
		}

		internal static void AddInvoke(MonoBehaviour target, string methodName, float delay, float rate)
		{
			invocations.Add(new Invocation { Target = target, Method = methodName, Due = clock + delay, Rate = rate });
		}

		internal static void CancelInvoke(MonoBehaviour target, string methodName)
		{
			invocations.RemoveAll(i => i.Target == target && (methodName == null || i.Method == methodName));
		}

		private static void RunInvocations()
		{
			List<Invocation> due = invocations.FindAll(i => i.Due <= clock + 1e-6);
			due.Sort((a, b) => a.Due.CompareTo(b.Due));
			foreach (Invocation invocation in due)
			{
				if (!invocations.Contains(invocation))
				{
					continue;
				}
				if (invocation.Target.destroyed)
				{
					invocations.Remove(invocation);
					continue;
				}
				if (invocation.Rate > 0f)
				{
					invocation.Due += invocation.Rate;
				}
				else
				{
					invocations.Remove(invocation);
				}
				Call(invocation.Target, invocation.Method);
			}
		}

		internal static void StartCoroutine(MonoBehaviour owner, string methodName, object value)
		{
			if (Call(owner, methodName, value) is IEnumerator steps)
			{
				Routine routine = new Routine { Owner = owner, Steps = steps };
				if (Advance(routine))
				{
					routines.Add(routine);
				}
			}
		}

		/// <summary>
		/// Runs a coroutine to its next yield; a WaitForSeconds waits in scaled time, anything else
		/// until the next frame.
		/// </summary>
		private static bool Advance(Routine routine)
		{
			try
			{
				if (!routine.Steps.MoveNext())
				{
					return false;
				}
			}
			catch (Exception e)
			{
				Fail(e, routine.Owner.GetType().Name + " coroutine");
				return false;
			}
			WaitForSeconds wait = routine.Steps.Current as WaitForSeconds;
			routine.ResumeAt = clock + (wait == null ? 0f : wait.seconds);
			routine.ResumeFrame = frame + 1;
			return true;
		}

		/// <summary>
		/// Coroutines stop when their object is deactivated or destroyed, as in Unity.
		/// </summary>
		private static void RunRoutines()
		{
			foreach (Routine routine in routines.ToArray())
			{
				if (routine.Owner.destroyed || !routine.Owner.gameObject.activeInHierarchy)
				{
					routines.Remove(routine);
				}
				else if (frame >= routine.ResumeFrame && clock + 1e-6 >= routine.ResumeAt && !Advance(routine))
				{
					routines.Remove(routine);
				}
			}
		}

		private sealed class Invocation
		{
			public MonoBehaviour Target;
			public string Method;
			public double Due;
			public float Rate;
		}

		private sealed class Routine
		{
			public MonoBehaviour Owner;
			public IEnumerator Steps;
			public double ResumeAt;
			public int ResumeFrame;
		}
	}
}
