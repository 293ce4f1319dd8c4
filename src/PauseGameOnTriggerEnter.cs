/*
 * When an object with a MonsterRunner enters this trigger, the game is paused or unpaused
 * according to Pause; other colliders are ignored.
 */
using UnityEngine;


public class PauseGameOnTriggerEnter : MonoBehaviour
{
	public bool Pause = true;

	private void OnTriggerEnter(Collider col)
	{
		MonsterRunner runner = col.gameObject.GetComponent<MonsterRunner>();
		if (runner != null)
		{
			if(Pause)
			{
				runner.PauseGame();
			}
			else
			{
				runner.UnpauseGame();
			}
		}
	}
}
