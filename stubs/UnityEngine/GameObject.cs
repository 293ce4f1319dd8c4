/*
 * Stands in for the Unity engine's GameObject: tag, name, active state, components and their
 * lookup, messages, and the tag searches (active objects only).
 */
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		private bool isActiveSelf = true;
		internal bool prefab;
		internal bool persistent;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			this.name = name;
			tag = "Untagged";
			transform = new Transform(this);
			Engine.Register(this);
		}

		public string tag { get; set; }

		public Transform transform { get; private set; }

		public bool activeSelf
		{
			get { return isActiveSelf; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public bool activeInHierarchy
		{
			get
			{
				return !destroyed && isActiveSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
			}
		}

		public Collider collider
		{
			get { return GetComponent<Collider>(); }
		}

		public Rigidbody rigidbody
		{
			get { return GetComponent<Rigidbody>(); }
		}

		public Camera camera
		{
			get { return GetComponent<Camera>(); }
		}

		public Animation animation
		{
			get { return GetComponent<Animation>(); }
		}

		/// <summary>
		/// A tag that is not defined gives null in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindWithTag(string tag)
		{
			foreach (GameObject go in Engine.SceneObjects())
			{
				if (go.tag == tag && go.activeInHierarchy)
				{
					return go;
				}
			}
			return null;
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			return FindWithTag(tag);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			Attach(component);
			Engine.Awaken(component);
			return component;
		}

		internal void Attach(Component component)
		{
			component.gameObject = this;
			components.Add(component);
		}

		public T GetComponent<T>()
		{
			foreach (Component component in components)
			{
				if (component is T found && !component.destroyed)
				{
					return found;
				}
			}
			return default(T);
		}

		/// <summary>
		/// Finds a component whose class, or one of its base classes, has the given name.
		/// </summary>
		public Component GetComponent(string type)
		{
			foreach (Component component in components)
			{
				for (Type t = component.GetType(); t != null && !component.destroyed; t = t.BaseType)
				{
					if (t.Name == type)
					{
						return component;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// This stub also searches inactive objects, depth first, while Unity's
		/// GetComponentInChildren by default skips objects that are not active.
		/// </summary>
		public T GetComponentInChildren<T>()
		{
			T found = GetComponent<T>();
			if (found != null)
			{
				return found;
			}
			foreach (Transform child in transform.children)
			{
				found = child.gameObject.GetComponentInChildren<T>();
				if (found != null)
				{
					return found;
				}
			}
			return default(T);
		}

		/// <summary>
		/// Calls the named method, public or not, on every component of this object; a method that
		/// takes one parameter gets the value.
		/// </summary>
		public void SendMessage(string methodName, object value = null)
		{
			// Nothing is printed when no component has the method, unlike Unity, whose default
			// option requires a receiver and logs an error.
			foreach (Component component in components.ToArray())
			{
				if (!component.destroyed)
				{
					Engine.Call(component, methodName, value);
				}
			}
		}

		public void SetActive(bool value)
		{
			if (isActiveSelf == value)
			{
				return;
			}
			List<Behaviour> behaviours = new List<Behaviour>();
			CollectBehaviours(behaviours);
			List<bool> before = behaviours.ConvertAll(b => b.isActiveAndEnabled);
			isActiveSelf = value;
			for (int i = 0; i < behaviours.Count; i++)
			{
				if (before[i] != behaviours[i].isActiveAndEnabled)
				{
					Engine.EnableChanged(behaviours[i]);
				}
			}
		}

		internal void CollectBehaviours(List<Behaviour> behaviours)
		{
			foreach (Component component in components)
			{
				if (component is Behaviour behaviour)
				{
					behaviours.Add(behaviour);
				}
			}
			foreach (Transform child in transform.children)
			{
				child.gameObject.CollectBehaviours(behaviours);
			}
		}
	}
}
