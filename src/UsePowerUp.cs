/*
 * On press but not on release, asks the Player-tagged runner to use its power-up, unless the
 * runner has fallen off a cliff.
 */
using UnityEngine;

public class UsePowerUp : MonoBehaviour
{
	MonsterRunner runner;
	
	void OnPress (bool isDown)
	{
		if (isDown && runner != null && runner.CurrentState != MonsterRunner.MonsterCharacterState.FellOffCliff)
			runner.ApplyPowerUp();
	}
		
	void Start()
	{
		runner = GameObject.FindWithTag("Player").GetComponent<MonsterRunner>();
	}

}
