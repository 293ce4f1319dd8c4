/*
 * When clicked, pauses the game through the MonsterRunner on the Player-tagged object.
 */
using UnityEngine;


public class PauseGameOnButtonClick : MonoBehaviour
{
	public MonsterRunner Runner;

	private void Awake()
	{
		// Assigned in Awake, so any value set in the inspector is replaced.
		Runner = GameObject.FindGameObjectWithTag("Player").GetComponent<MonsterRunner>();
	}

	private void OnClick()
	{
		Runner.PauseGame();
	}
}
