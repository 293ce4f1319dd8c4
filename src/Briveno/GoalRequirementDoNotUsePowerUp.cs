/*
 * Goal met only when the runner used no power-ups; the description takes no value and comes
 * straight from Descriptions.
 */
namespace Briveno
{
	public class GoalRequirementDoNotUsePowerUp : GoalRequirement
	{
		public GoalRequirementDoNotUsePowerUp()
		{
		}

		public override bool CheckIfGoalSucceeded(MonsterRunner runner)
		{
			return (runner.PowerUpsUsed == 0);
		}

		public override string GetDescription()
		{
			return string.Format(Descriptions.DoNotUsePowerUpDescription);
		}
	}
}
