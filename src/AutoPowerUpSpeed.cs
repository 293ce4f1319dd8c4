/*
 * Speed power-up driven by AutoPowerUpBase: setting it adds SpeedBoostAmount to run speed, zooms
 * and adds a coin bonus, and clearing it subtracts the same amount and reverses both.
 */
using UnityEngine;

public class AutoPowerUpSpeed : AutoPowerUpBase
{
	public float SpeedBoostAmount = 12f;
		
	protected override void SetPowerUpParameters()
	{
		lock(MonsterRunner)
		{
			MonsterRunner.RunSpeed += SpeedBoostAmount;
			MonsterRunner.IncreaseZoom();
			MonsterRunner.AddCoinBonus();
		}		
	}
	
	protected override void ClearPowerUpParameters()
	{
		lock(MonsterRunner)
		{
			MonsterRunner.RunSpeed -= SpeedBoostAmount;
			MonsterRunner.DecreaseZoom();
			MonsterRunner.RemoveCoinBonus();
		}
	}

}
