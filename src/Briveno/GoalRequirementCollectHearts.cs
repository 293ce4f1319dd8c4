/*
 * Goal met when the runner's LivesCollected count reaches the target; the description puts the
 * target into Descriptions.GetHeartsDescription.
 */
namespace Briveno
{
	public class GoalRequirementCollectHearts : GoalRequirement
	{
		private int heartsToCollect;

		public GoalRequirementCollectHearts(int heartsToCollect)
		{
			this.HeartsToCollect = heartsToCollect;
		}

        public int HeartsToCollect { get { return this.heartsToCollect; } set { this.heartsToCollect = value; } }

        public override bool CheckIfGoalSucceeded(MonsterRunner runner)
		{
			// Inclusive: collecting exactly the target number of hearts passes.
			return (runner.LivesCollected >= this.heartsToCollect);
		}

		public override string GetDescription()
		{
			return string.Format(Descriptions.GetHeartsDescription, this.HeartsToCollect.ToString("D"));
		}
	}
}
