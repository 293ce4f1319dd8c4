/*
 * Goal met when the runner's BossesDestroyed count reaches the target; the description puts the
 * target into Descriptions.DestroyBossesDescription.
 */
namespace Briveno
{
	public class GoalRequirementDestroyBosses : GoalRequirement
	{
		private int bossesToDestroy;

		public GoalRequirementDestroyBosses(int bossesToDestroy)
		{
			this.bossesToDestroy = bossesToDestroy;
		}

        public int BossesToDestroy { get { return this.bossesToDestroy; } set { this.bossesToDestroy = value; } }

        public override bool CheckIfGoalSucceeded(MonsterRunner runner)
		{
			// Inclusive: destroying exactly the target number of bosses passes.
			return (runner.BossesDestroyed >= bossesToDestroy);
		}

		public override string GetDescription()
		{
			return string.Format(Descriptions.DestroyBossesDescription, bossesToDestroy.ToString("D"));
		}
	}
}
