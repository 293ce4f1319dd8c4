/*
 * Makes the runner invincible while active: the flag is set after the base apply and cleared
 * before the base clear runs.
 */
using UnityEngine;

public class PowerUpShield : PowerUpBase
{
	public override void ApplyPowerUp()
	{
		base.ApplyPowerUp();
		
		lock(MonsterRunner)
		{
			MonsterRunner.IsInvinsible = true;
		}
	}
	
	public override void ClearPowerUp()
	{
		lock (MonsterRunner)
		{
			MonsterRunner.IsInvinsible = false;
		}
		
		base.ClearPowerUp();
	}
}
