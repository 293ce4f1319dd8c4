/*
 * Double-jump power-up: applying it enables double jump, switches to the large jump effect and
 * zooms in. Clearing it restores the normal effect and zoom before the base clear runs.
 */
using UnityEngine;

public class PowerUpJump : PowerUpBase 
{
	float originalJumpEffectSize;
	
	public override void ApplyPowerUp()
	{
		base.ApplyPowerUp();
		
		lock(MonsterRunner)
		{
			MonsterRunner.AllowDoubleJump = true;
			MonsterRunner.JumpEffectInUse = MonsterRunner.JumpEffectLargeName;
			MonsterRunner.IncreaseZoom();
		}
	}
	public override void ClearPowerUp()
	{
		lock(MonsterRunner)
		{
			MonsterRunner.AllowDoubleJump = false;
			MonsterRunner.JumpEffectInUse = MonsterRunner.JumpEffectName;
			MonsterRunner.DecreaseZoom();
		}
		base.ClearPowerUp();
	}
}
