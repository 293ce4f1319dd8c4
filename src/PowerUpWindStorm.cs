/*
 * After the base apply, detaches the storm effect from its parent so that it travels on its own.
 */
using UnityEngine;

public class PowerUpWindStorm : PowerUpBase 
{
	public override void ApplyPowerUp()
	{
		base.ApplyPowerUp();
		
		ContinuousEffectReference.transform.parent = null;
	}

}
