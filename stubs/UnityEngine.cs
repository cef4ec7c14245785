// Stand-in for the Unity engine's scene and component life (not Unity's code): objects, components, messages,
// coroutines and frames, with only the members the game's scripts call, plus Engine for the host that runs frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// No == operator is overloaded here, so a destroyed object does not compare equal to null as
	/// it would in Unity.
	/// </summary>
	public class Object
	{
		public string name { get; set; }

		/// <summary>
		/// Copies only the root's tag, its position and a shallow clone of each component. Children
		/// are not cloned, and reference fields keep pointing at the original's objects. Unity
		/// clones the whole hierarchy and remaps references inside it.
		/// </summary>
		public static T Instantiate<T>(T original) where T : Object
		{
			GameObject source = original as GameObject ?? (original as Component).gameObject;
			GameObject clone = new GameObject(source.name);
			clone.activeSelf = false;
			clone.tag = source.tag;
			clone.transform.position = source.transform.position;
			foreach (Component component in source.components.Skip(1))
			{
				clone.Attach(component.Copy());
			}
			clone.SetActive(source.activeSelf);
			return original is GameObject ? clone as T : clone.components[source.components.IndexOf(original as Component)] as T;
		}

		/// <summary>
		/// Destroys a GameObject at once, where Unity waits until the end of the frame. A component
		/// passed here stays in place, whereas Unity would remove it.
		/// </summary>
		public static void Destroy(Object obj)
		{
			(obj as GameObject)?.DestroyNow();
		}

		public static T[] FindObjectsOfType<T>() where T : Component
		{
			return Engine.Objects.Where(go => go.activeInHierarchy).SelectMany(go => go.GetComponents<T>()).ToArray();
		}

		public override string ToString()
		{
			return name;
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();

		internal bool destroyed;

		public string tag = "Untagged";

		public bool activeSelf { get; internal set; } = true;

		public Transform transform { get; }

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			Attach(transform);
			Engine.Objects.Add(this);
		}

		internal bool activeInHierarchy
		{
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public T AddComponent<T>() where T : Component, new()
		{
			return Attach(new T());
		}

		internal T Attach<T>(T component) where T : Component
		{
			component.gameObject = this;
			components.Add(component);
			if (activeInHierarchy)
			{
				(component as MonoBehaviour)?.Wake();
			}
			return component;
		}

		public T GetComponent<T>()
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public T[] GetComponents<T>()
		{
			return components.OfType<T>().ToArray();
		}

		public void SetActive(bool value)
		{
			bool wasActive = activeInHierarchy;
			activeSelf = value;
			if (wasActive != activeInHierarchy)
			{
				Propagate(value);
			}
		}

		private void Propagate(bool active)
		{
			foreach (MonoBehaviour behaviour in GetComponents<MonoBehaviour>())
			{
				if (active)
				{
					behaviour.Wake();
				}
				else
				{
					behaviour.Call("OnDisable");
				}
			}
			foreach (Transform child in transform.children.Where(child => child.gameObject.activeSelf).ToArray())
			{
				child.gameObject.Propagate(active);
			}
		}

		public void SendMessage(string methodName, object value = null)
		{
			bool received = false;
			foreach (MonoBehaviour behaviour in GetComponents<MonoBehaviour>())
			{
				received |= behaviour.Receive(methodName, value);
			}
			if (!received)
			{
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			}
		}

		public void BroadcastMessage(string methodName)
		{
			foreach (GameObject go in Engine.Objects.Where(go => go.IsIn(this)).ToArray())
			{
				foreach (MonoBehaviour behaviour in go.GetComponents<MonoBehaviour>())
				{
					behaviour.Receive(methodName, null);
				}
			}
		}

		private bool IsIn(GameObject ancestor)
		{
			return this == ancestor || (transform.parent != null && transform.parent.gameObject.IsIn(ancestor));
		}

		public static GameObject FindWithTag(string tag)
		{
			return FindGameObjectsWithTag(tag).FirstOrDefault();
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Engine.Objects.Where(go => go.tag == tag && go.activeInHierarchy).ToArray();
		}

		internal void DestroyNow()
		{
			if (destroyed)
			{
				return;
			}
			destroyed = true;
			foreach (Transform child in transform.children.ToArray())
			{
				child.gameObject.DestroyNow();
			}
			foreach (MonoBehaviour behaviour in GetComponents<MonoBehaviour>().Where(behaviour => behaviour.awoken))
			{
				if (activeInHierarchy)
				{
					behaviour.Call("OnDisable");
				}
				behaviour.Call("OnDestroy");
			}
			transform.parent = null;
			Engine.Objects.Remove(this);
			Engine.coroutines.RemoveAll(coroutine => coroutine.owner.gameObject == this);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}

		public T[] GetComponents<T>()
		{
			return gameObject.GetComponents<T>();
		}

		internal virtual Component Copy()
		{
			return (Component)MemberwiseClone();
		}
	}

	public class Transform : Component
	{
		public Vector3 position;

		private Transform parentTransform;

		internal readonly List<Transform> children = new List<Transform>();

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
			}
		}
	}

	public class MonoBehaviour : Component
	{
		internal bool awoken;

		internal Action update;

		private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

		internal override Component Copy()
		{
			MonoBehaviour copy = (MonoBehaviour)base.Copy();
			copy.awoken = false;
			return copy;
		}

		internal void Wake()
		{
			if (!awoken)
			{
				awoken = true;
				Engine.waitingForStart.Add(this);
				Call("Awake");
			}
			Call("OnEnable");
		}

		internal void Call(string message)
		{
			Find(message)?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
		}

		internal MethodInfo Find(string message)
		{
			if (!messages.TryGetValue((GetType(), message), out MethodInfo method))
			{
				for (Type type = GetType(); method == null && type != typeof(MonoBehaviour); type = type.BaseType)
				{
					method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, Type.EmptyTypes);
				}
				messages[(GetType(), message)] = method;
			}
			return method;
		}

		internal bool Receive(string methodName, object value)
		{
			MethodInfo method = GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				.Where(m => m.Name == methodName && m.GetParameters().Length == (value == null ? 0 : 1))
				.FirstOrDefault(m => value == null || m.GetParameters()[0].ParameterType.IsInstanceOfType(value));
			method?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, value == null ? null : new[] { value }, null);
			return method != null;
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine coroutine = new Coroutine { owner = this, routine = routine };
			Engine.coroutines.Add(coroutine);
			coroutine.Step();
			return coroutine;
		}

		public void StopAllCoroutines()
		{
			Engine.coroutines.RemoveAll(coroutine => coroutine.owner == this);
		}
	}

	public class Coroutine
	{
		internal MonoBehaviour owner;

		internal IEnumerator routine;

		private double resumeAt;

		private int resumeFrame;

		internal bool Ready
		{
			get { return Engine.frameCount >= resumeFrame && Engine.time >= resumeAt - 0.0001; }
		}

		internal void Step()
		{
			if (!routine.MoveNext())
			{
				Engine.coroutines.Remove(this);
			}
			else if (routine.Current is WaitForSeconds wait)
			{
				resumeAt = Engine.time + wait.seconds;
				resumeFrame = Engine.frameCount;
			}
			else
			{
				resumeFrame = Engine.frameCount + 1;
			}
		}
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public static class Time
	{
		public static float timeScale = 1f;

		public static float deltaTime { get; internal set; }
	}

	// The engine's own, for the host (the example, the tests): run one frame, empty the scene.
	public static class Engine
	{
		public static readonly List<GameObject> Objects = new List<GameObject>();

		internal static readonly List<MonoBehaviour> waitingForStart = new List<MonoBehaviour>();

		private static readonly List<MonoBehaviour> updating = new List<MonoBehaviour>();

		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();

		internal static double time;

		internal static int frameCount;

		public static void Frame(float seconds)
		{
			frameCount++;
			Time.deltaTime = seconds * Time.timeScale;
			time += Time.deltaTime;
			MonoBehaviour next;
			while ((next = waitingForStart.FirstOrDefault(b => b.gameObject.activeInHierarchy && !b.gameObject.destroyed)) != null)
			{
				waitingForStart.Remove(next);
				next.Call("Start");
				MethodInfo update = next.Find("Update");
				if (update != null)
				{
					next.update = update.CreateDelegate<Action>(next);
					updating.Add(next);
				}
			}
			updating.RemoveAll(behaviour => behaviour.gameObject.destroyed);
			foreach (MonoBehaviour behaviour in updating.ToArray())
			{
				if (behaviour.gameObject.activeInHierarchy && !behaviour.gameObject.destroyed)
				{
					behaviour.update();
				}
			}
			foreach (Coroutine coroutine in coroutines.ToArray())
			{
				if (coroutines.Contains(coroutine) && coroutine.Ready)
				{
					coroutine.Step();
				}
			}
		}

		public static void Clear()
		{
			foreach (GameObject go in Objects.ToArray())
			{
				go.DestroyNow();
			}
			waitingForStart.Clear();
			updating.Clear();
			coroutines.Clear();
			Time.timeScale = 1f;
			time = 0;
			Random.generator = new System.Random(0);
		}
	}
}
