/*
 * Goal met when the runner's coin count reaches the target; the description puts the target into
 * Descriptions.GetCoinsDescription.
 */
namespace Briveno
{
	public class GoalRequirementCollectCoins : GoalRequirement
	{
		private int coinsToCollect;

		public GoalRequirementCollectCoins(int coinsToCollect)
		{
			this.CoinsToCollect = coinsToCollect;
		}

        public int CoinsToCollect { get { return this.coinsToCollect; } set { this.coinsToCollect = value; } }

        public override bool CheckIfGoalSucceeded(MonsterRunner runner)
		{
			// Inclusive: 100 coins meets a target of 100.
			return (runner.Coins >= this.coinsToCollect);
		}

		public override string GetDescription()
		{
			return string.Format(Descriptions.GetCoinsDescription, this.CoinsToCollect.ToString("D"));
		}
	}
}
