/*
 * Goal met when the runner used at least the target number of power-ups; the description shows the
 * target.
 */
namespace Briveno
{
	public class GoalRequirementUsePowerUp : GoalRequirement
	{
		private int powerUpsToUse;

		public GoalRequirementUsePowerUp(int powerUpsToUse)
		{
			this.powerUpsToUse = powerUpsToUse;
		}

        public int PowerUpsToUse { get { return this.powerUpsToUse; } set { this.powerUpsToUse = value; } }

        public override bool CheckIfGoalSucceeded(MonsterRunner runner)
		{
			// Inclusive: two power-ups used meets a target of 2.
			return (runner.PowerUpsUsed >= this.powerUpsToUse);
		}

		public override string GetDescription()
		{
			return string.Format(Descriptions.UsePowerUpDescription, this.powerUpsToUse.ToString("D"));
		}
	}
}
