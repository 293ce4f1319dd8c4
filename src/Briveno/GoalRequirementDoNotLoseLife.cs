/*
 * Goal met only when the runner lost no lives; the description takes no value and comes straight
 * from Descriptions.
 */
namespace Briveno
{
	public class GoalRequirementDoNotLoseLife : GoalRequirement
	{
		public GoalRequirementDoNotLoseLife()
		{
		}

		public override bool CheckIfGoalSucceeded(MonsterRunner runner)
		{
			return (runner.LivesLost == 0);
		}

		public override string GetDescription()
		{
			return string.Format(Descriptions.DoNotLoseLifeDescription);
		}
	}
}
