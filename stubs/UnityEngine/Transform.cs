/*
 * Stands in for the Unity engine's Transform: position (children move with their parent), scale,
 * rotation, parent, Rotate, Translate and FindChild. Rotation and scale do not touch positions.
 */
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();
		private Transform parentTransform;

		internal Transform(GameObject owner)
		{
			gameObject = owner;
			localScale = new Vector3(1f, 1f, 1f);
			rotation = Quaternion.identity;
		}

		public Vector3 localPosition { get; set; }

		public Vector3 localScale { get; set; }

		public Quaternion rotation { get; set; }

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		/// <summary>
		/// Keeps the world position, as Unity does.
		/// </summary>
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 world = position;
				if (parentTransform != null)
				{
					parentTransform.children.Remove(this);
				}
				parentTransform = value;
				if (value != null)
				{
					value.children.Add(this);
					if (value.gameObject.prefab)
					{
						Engine.MakePrefab(gameObject);
					}
				}
				position = world;
			}
		}

		public Transform FindChild(string name)
		{
			return children.Find(child => child.gameObject.name == name);
		}

		public void Rotate(Vector3 eulerAngles)
		{
			rotation = rotation * Quaternion.Euler(eulerAngles.x, eulerAngles.y, eulerAngles.z);
		}

		public void Translate(Vector3 translation)
		{
			position = position + translation;
		}
	}
}
