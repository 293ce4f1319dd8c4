/*
 * After the base apply, points the continuous effect's MagnetCollider at the runner so that
 * pickups are pulled toward it.
 */
using UnityEngine;

public class PowerUpMagnet : PowerUpBase
{
	public override void ApplyPowerUp()
	{
		base.ApplyPowerUp();
		
		MagnetCollider mc = ContinuousEffectReference.GetComponent<MagnetCollider>();
		if (mc != null)
		{
			mc.Target = MonsterRunner.gameObject;
		}
	}

}
