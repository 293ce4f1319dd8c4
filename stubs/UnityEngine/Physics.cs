/*
 * Stands in for the Unity engine's physics, plainly: a collider is a box of the given size around
 * its object's position, a CharacterController moves with Move and stands on a flat floor at
 * y = 0, and a Rigidbody moves with MovePosition. Triggers are checked by the engine each step.
 */
namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public Vector3 size = new Vector3(1f, 1f, 1f);

		internal bool Overlaps(Collider other)
		{
			Vector3 a = transform.position;
			Vector3 b = other.transform.position;
			return System.Math.Abs(a.x - b.x) * 2f < size.x + other.size.x
				&& System.Math.Abs(a.y - b.y) * 2f < size.y + other.size.y
				&& System.Math.Abs(a.z - b.z) * 2f < size.z + other.size.z;
		}
	}

	public class CharacterController : Collider
	{
		public bool isGrounded { get; private set; }

		public void Move(Vector3 motion)
		{
			Vector3 next = transform.position + motion;
			isGrounded = next.y <= 0f;
			if (isGrounded)
			{
				next.y = 0f;
			}
			transform.position = next;
		}
	}

	public class Rigidbody : Component
	{
		public void MovePosition(Vector3 position)
		{
			transform.position = position;
		}
	}
}
