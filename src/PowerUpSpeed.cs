/*
 * Speed boost power-up: applying it adds SpeedBoostAmount to RunSpeed, zooms and adds a coin
 * bonus. Clearing it subtracts the same amount, so SpeedBoostAmount must not change while the
 * boost is active.
 */
using UnityEngine;

public class PowerUpSpeed : PowerUpBase
{
	public float SpeedBoostAmount = 12f;
	
	public override void ApplyPowerUp()
	{
		base.ApplyPowerUp();
		
		lock(MonsterRunner)
		{
			MonsterRunner.RunSpeed += SpeedBoostAmount;
			MonsterRunner.IncreaseZoom();
			MonsterRunner.AddCoinBonus();
		}
	}
	
	public override void ClearPowerUp()
	{
		lock(MonsterRunner)
		{
			MonsterRunner.RunSpeed -= SpeedBoostAmount;
			MonsterRunner.DecreaseZoom();
			MonsterRunner.RemoveCoinBonus();
		}
		
		base.ClearPowerUp();
	}
}
