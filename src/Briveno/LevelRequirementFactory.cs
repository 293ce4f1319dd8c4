/*
 * Builds the three goals set for each level, 1 to 20 by hand and every other number from one
 * shared default. The order of goals matters: LevelResult.CheckResults scores Goals[0] into
 * GoalResults[0] and so on, and saved results keep those indexes, so swapping two goals in a case
 * would move stored stars onto different goals. Each call makes new goal objects, so changing one
 * through its setters leaves later calls unchanged.
 */
namespace Briveno
{
	public static class LevelRequirementFactory
	{	
		/// <summary>
		/// Example, level 1: finishing in 70 or less, collecting 100 coins and using at least one
		/// power-up give the three stars in that order.
		/// </summary>
		public static LevelRequirement GetLevelRequirements(int level)
		{			
			switch(level)
			{
			case 1:
				return new LevelRequirement(new GoalRequirementFinishInTime(70),				   														
											new GoalRequirementCollectCoins(100), 												
											new GoalRequirementUsePowerUp(1));
			case 2:
				return new LevelRequirement(new GoalRequirementUsePowerUp(2),
											new GoalRequirementDestroyEnemies(1), 												
											new GoalRequirementCollectCoins(120));
			case 3:
				return new LevelRequirement(new GoalRequirementFinishInTime(80),
											new GoalRequirementCollectCoins(100), 												
											new GoalRequirementCollectHearts(1));
			case 4:
				return new LevelRequirement(new GoalRequirementUsePowerUp(2),
											new GoalRequirementDestroyEnemies(2), 												
											new GoalRequirementFinishInTime(70));
			case 5:
				return new LevelRequirement(new GoalRequirementFinishInTime(70),
											new GoalRequirementCollectCoins(100), 												
											new GoalRequirementDestroyEnemies(4));
			case 6:
				return new LevelRequirement(new GoalRequirementDestroyBosses(1),
											new GoalRequirementDestroyEnemies(3), 												
											new GoalRequirementCollectCoins(200));
			case 7:
				return new LevelRequirement(new GoalRequirementFinishInTime(75),
											new GoalRequirementDoNotLoseLife(), 												
											new GoalRequirementCollectCoins(100));
			case 8:
				return new LevelRequirement(new GoalRequirementUsePowerUp(3),
											new GoalRequirementDestroyEnemies(4), 												
											new GoalRequirementCollectHearts(3));
			case 9:
				return new LevelRequirement(new GoalRequirementFinishInTime(75),
											new GoalRequirementDoNotLoseLife(), 												
											new GoalRequirementDestroyEnemies(3));				
			case 10:
				return new LevelRequirement(new GoalRequirementFinishInTime(120),
											new GoalRequirementCollectCoins(200), 												
											new GoalRequirementDoNotLoseLife());
			case 11:
				return new LevelRequirement(new GoalRequirementFinishInTime(130),
											new GoalRequirementCollectCoins(300), 												
											new GoalRequirementDestroyEnemies(8));
			case 12:
				return new LevelRequirement(new GoalRequirementDoNotUsePowerUp(),
											new GoalRequirementDoNotLoseLife(), 												
											new GoalRequirementCollectHearts(2));
			case 13:
				return new LevelRequirement(new GoalRequirementFinishInTime(75),
											new GoalRequirementCollectCoins(200), 												
											new GoalRequirementDestroyEnemies(3));
			case 14:
				return new LevelRequirement(new GoalRequirementFinishInTime(80),
											new GoalRequirementCollectCoins(170), 												
											new GoalRequirementDestroyEnemies(6));
			// Coins come first here, so star 0 of level 15 is the coin goal rather than the time
			// goal.
			case 15:
				return new LevelRequirement(new GoalRequirementCollectCoins(250),
											new GoalRequirementFinishInTime(70),												
											new GoalRequirementDestroyEnemies(5));
			case 16:
				return new LevelRequirement(new GoalRequirementFinishInTime(80),
											new GoalRequirementCollectCoins(450),												
											new GoalRequirementCollectHearts(2));
			case 17:
				return new LevelRequirement(new GoalRequirementFinishInTime(100),
											new GoalRequirementCollectCoins(300),												
											new GoalRequirementDoNotUsePowerUp());
			case 18:
				return new LevelRequirement(new GoalRequirementFinishInTime(90),
											new GoalRequirementCollectCoins(250),												
											new GoalRequirementDestroyBosses(1));
			case 19:
				return new LevelRequirement(new GoalRequirementFinishInTime(110),
											new GoalRequirementCollectCoins(275),												
											new GoalRequirementDestroyEnemies(8));
			// The only level that asks for more than one boss.
			case 20:
				return new LevelRequirement(new GoalRequirementDestroyEnemies(8),
											new GoalRequirementCollectCoins(350),												
											new GoalRequirementDestroyBosses(2));
			// Used for any level outside 1 to 20, including zero and negative numbers, so such a
			// level still has three goals to check.
			default:
				return new LevelRequirement(new GoalRequirementFinishInTime(110),
											new GoalRequirementCollectCoins(150),												
											new GoalRequirementDestroyEnemies(6));
			}
		}
	}
}
