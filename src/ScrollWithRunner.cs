using UnityEngine;

/// <summary>
/// Moves this object along x by as much as the runner moves. While disabled it stays put, and it
/// carries on from where it is once enabled again.
/// </summary>
public class ScrollWithRunner : MonoBehaviour
{
	private float runnerLastPositionX;
	private Transform runner;

	private void FixedUpdate()
	{
		Vector3 position = transform.position;
		position.x += runner.position.x - runnerLastPositionX;
		transform.position = position;
		runnerLastPositionX = runner.position.x;
	}

	private void OnEnable()
	{
		if (runner != null)
		{
			runnerLastPositionX = runner.position.x;
		}
	}

	private void Start()
	{
		runner = GameObject.FindWithTag("Player").transform;
		runnerLastPositionX = runner.position.x;
	}
}
