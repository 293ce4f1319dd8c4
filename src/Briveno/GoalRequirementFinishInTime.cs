/*
 * Goal met when the runner's PlayingTime does not exceed the allowed time; the description shows
 * that limit.
 */
namespace Briveno
{
	public class GoalRequirementFinishInTime : GoalRequirement
	{
		private float allowedTime;

		public GoalRequirementFinishInTime(float allowedTime)
		{
			this.AllowedTime = allowedTime;
		}

        public float AllowedTime { get { return this.allowedTime; } set { this.allowedTime = value; } }

        public override bool CheckIfGoalSucceeded(MonsterRunner runner)
		{
			// Inclusive: a run of exactly 70 passes a limit of 70.
			return (runner.PlayingTime <= this.allowedTime);
		}

		public override string GetDescription()
		{
			// F0 shows the limit with no decimals, so 70 is shown as 70.
			return string.Format(Descriptions.FinishInTimeDescription, this.allowedTime.ToString("F0"));
		}
	}
}
