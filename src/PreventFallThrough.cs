/*
 * Pushes the runner upward for as long as it stays inside this trigger. Each push grows by Buffer:
 * the counter starts at 1 on entry and rises by one per stay call, so with .25 the steps are .25,
 * .5, .75 and so on. Leaving the trigger clears the tracked runner, which stops the pushing.
 */
using UnityEngine;


public class PreventFallThrough : MonoBehaviour
{
	public float Buffer = .25f;

	private int count;

	private MonsterRunner runner;

	private GameObject runnerGameObject;

	private void OnTriggerEnter(Collider col)
	{
		MonsterRunner monsterRunner = col.GetComponent<MonsterRunner>();
		if (monsterRunner != null)
		{
			runner = monsterRunner;
			runnerGameObject = col.gameObject;
			// Re-entering restarts the push at one Buffer.
			count = 1;
		}
	}

	private void OnTriggerExit(Collider col)
	{
		MonsterRunner monsterRunner = col.GetComponent<MonsterRunner>();
		if (monsterRunner != null)
		{
			runner = null;
			runnerGameObject = null;
		}
	}

	private void OnTriggerStay(Collider col)
	{
		// Only the tracked runner is moved, and only between its enter and exit.
		if (runner != null && col.gameObject == runnerGameObject)
		{
            // The post-increment uses the current count and then raises it, so each step is larger
            // than the one before it.
            runner.transform.position = new Vector3(runner.transform.position.x, (runner.transform.position.y + (Buffer*(count++))), runner.transform.position.z);
		}
	}
}
