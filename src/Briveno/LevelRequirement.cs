/*
 * Holds a level's three goals in a fixed order; each goal's index matches the GoalResult at the
 * same index, which stores whether it passed.
 */
namespace Briveno
{
	public class LevelRequirement
	{
		public LevelRequirement(GoalRequirement goalOne, GoalRequirement goalTwo, GoalRequirement goalThree)
		{
			this.Goals = new GoalRequirement[] { goalOne, goalTwo, goalThree };
		}

		public GoalRequirement[] Goals{ get; set;}
	}
}
