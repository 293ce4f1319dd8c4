/*
 * Base for level goals: each checks a finished run's MonsterRunner and describes itself.
 */
namespace Briveno
{
	public abstract class GoalRequirement
	{
		public abstract bool CheckIfGoalSucceeded(MonsterRunner runner);

		public abstract string GetDescription();

	}
}
