/*
 * Goal met when the runner's EnemiesDestroyed count reaches the target; the description puts the
 * target into Descriptions.DestroyEnemiesDescription.
 */
namespace Briveno
{
	public class GoalRequirementDestroyEnemies : GoalRequirement
	{
		private int enemiesToDestroy;

		public GoalRequirementDestroyEnemies(int enemiesToDestroy)
		{
			this.enemiesToDestroy = enemiesToDestroy;
		}

        public int EnemiesToDestroy { get { return this.enemiesToDestroy; } set { this.enemiesToDestroy = value; } }

        public override bool CheckIfGoalSucceeded(MonsterRunner runner)
		{
			// Inclusive: destroying exactly the target number of enemies passes.
			return (runner.EnemiesDestroyed >= this.enemiesToDestroy);
		}

		public override string GetDescription()
		{
			return string.Format(Descriptions.DestroyEnemiesDescription, this.enemiesToDestroy.ToString("D"));
		}
	}
}
