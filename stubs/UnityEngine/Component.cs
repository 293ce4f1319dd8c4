/*
 * Stands in for the Unity engine's Component, Behaviour and MonoBehaviour: the shortcuts to the
 * object's parts, the enabled state, Invoke, InvokeRepeating, CancelInvoke and coroutines started
 * by name.
 */
namespace UnityEngine
{
	/// <summary>
	/// The menu name is ignored in this stub; in Unity it places the script under that name in the
	/// editor's Add Component menu.
	/// </summary>
	public class Component : Object
	{
		internal bool awoken;

		public GameObject gameObject { get; internal set; }

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public override string name
		{
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		public string tag
		{
			get { return gameObject.tag; }
			set { gameObject.tag = value; }
		}

		public Collider collider
		{
			get { return gameObject.collider; }
		}

		public Camera camera
		{
			get { return gameObject.camera; }
		}

		public Animation animation
		{
			get { return gameObject.animation; }
		}

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}

		public Component GetComponent(string type)
		{
			return gameObject.GetComponent(type);
		}

		public T GetComponentInChildren<T>()
		{
			return gameObject.GetComponentInChildren<T>();
		}

		internal Component CloneFor(GameObject owner)
		{
			Component copy = (Component)MemberwiseClone();
			copy.awoken = false;
			copy.destroyed = false;
			owner.Attach(copy);
			return copy;
		}
	}

	public class Behaviour : Component
	{
		private bool isEnabled = true;
		internal bool startDone;

		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled != value)
				{
					bool before = isActiveAndEnabled;
					isEnabled = value;
					if (before != isActiveAndEnabled)
					{
						Engine.EnableChanged(this);
					}
				}
			}
		}

		public bool isActiveAndEnabled
		{
			get { return isEnabled && !destroyed && gameObject.activeInHierarchy; }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public void Invoke(string methodName, float time)
		{
			Engine.AddInvoke(this, methodName, time, 0f);
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			Engine.AddInvoke(this, methodName, time, repeatRate);
		}

		public void CancelInvoke()
		{
			Engine.CancelInvoke(this, null);
		}

		public void CancelInvoke(string methodName)
		{
			Engine.CancelInvoke(this, methodName);
		}

		/// <summary>
		/// This stub returns nothing, while Unity's StartCoroutine returns a Coroutine that can be
		/// yielded on or passed to StopCoroutine.
		/// </summary>
		public void StartCoroutine(string methodName, object value)
		{
			Engine.StartCoroutine(this, methodName, value);
		}
	}

	[System.AttributeUsage(System.AttributeTargets.Class)]
	public sealed class AddComponentMenu : System.Attribute
	{
		public AddComponentMenu(string menuName)
		{
		}
	}
}
