/*
 * Moves a hand object through a four-state machine to rescue a runner. SavePlayer turns off
 * scrolling and enables the collider, and FixedUpdate then moves the hand toward the player. On
 * contact, OnTriggerEnter calls FallOffCliff, plays the pinch and disables the collider so it
 * fires once. The hand then carries the runner toward its checkpoint at the runner's RespawnSpeed.
 * When the runner is no longer in or requesting FellOffCliff, it releases, rises 50 units, returns
 * to Idle and resumes scrolling.
 */
using UnityEngine;

public class HandOfGod : MonoBehaviour
{
	public enum HandState
	{
		Idle,
		GoToTarget,
		BringToCheckPoint,
		Released,
	}

	public float ReleaseHandSpeed = 20;
	public float SavingHandSpeed = 90f;
	private HandState currentState;
	private Vector3 idleLocation;
	private MonsterRunner runner;
	private GameObject target;

	public void ReleasePlayer()
	{
		GetComponentInChildren<Animation>().CrossFade("HandPinchRelease");
		currentState = HandState.Released;
		// The idle spot is fixed 50 units above the point of release, not the original idle
		// position.
		idleLocation = new Vector3(transform.position.x, transform.position.y + 50, transform.position.z);
	}

	public void SavePlayer(GameObject player)
	{
		target = player;
		runner = player.GetComponent<MonsterRunner>();
		currentState = HandState.GoToTarget;
		collider.enabled = true;
		GetComponent<ScrollWithRunner>().enabled = false;
	}

	public void StopFollowingPlayer()
	{
		GetComponent<ScrollWithRunner>().enabled = false;
	}

	/// <summary>
	/// Nothing moves while target is null, which is the case from Start until SavePlayer and again
	/// after the hand returns to Idle.
	/// </summary>
	private void FixedUpdate()
	{
		if (target != null)
		{
			switch (currentState)
			{
				case HandState.GoToTarget:
					float gotoSpeed = SavingHandSpeed * Time.deltaTime;
					// MoveTowards never overshoots, so the exact equality check below is
					// eventually met.
					transform.position = Vector3.MoveTowards(transform.position,
					                                         target.transform.position, gotoSpeed);
					if (transform.position == target.transform.position)
					{
						currentState = HandState.BringToCheckPoint;
					}
					break;
				case HandState.BringToCheckPoint:
					float moveSpeed = runner.RespawnSpeed * Time.deltaTime;
					transform.position = Vector3.MoveTowards(transform.position, runner.CheckPoint,
					                                         moveSpeed);
					// Release the player if player has died elsewhere
					if (runner.CurrentState != MonsterRunner.MonsterCharacterState.FellOffCliff &&
						runner.RequestState != MonsterRunner.MonsterCharacterState.FellOffCliff)
					{
						ReleasePlayer();
					}
					break;
				case HandState.Released:
					float releaseSpeed = ReleaseHandSpeed * Time.deltaTime;
					transform.position = Vector3.MoveTowards(transform.position, idleLocation,
					                                         releaseSpeed);
					if (transform.position == idleLocation)
					{
						currentState = HandState.Idle;
						GetComponent<ScrollWithRunner>().enabled = true;
						// Clearing target makes FixedUpdate do nothing until the next SavePlayer
						// call.
						target = null;
						runner = null;
					}
					break;
				case HandState.Idle:
					// Nothing to do here
					break;
			}
		}
	}

	private void OnTriggerEnter(Collider col)
	{
		if (col.gameObject == target)
		{
			runner.FallOffCliff();
			GetComponentInChildren<Animation>().CrossFade("HandPinchStart");
			collider.enabled = false;
		}
	}

	private void Start()
	{
		currentState = HandState.Idle;
		target = null;
		runner = null;
	}
}
