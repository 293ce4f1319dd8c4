/*
 * Checks the achievements after a run. They are built through AchievementFactory from the
 * achievement data that Google Play Games services return, read again on each update so that
 * earlier unlocks and reveals count; ids the factory doesn't know are skipped.
 */
using System.Collections.Generic;
using Briveno;

public class AchievementManager
{
	private static AchievementManager instance;

	public static AchievementManager GetInstance()
	{
		if (instance == null)
		{
			instance = new AchievementManager();
		}

		return instance;
	}

	/// <summary>
	/// Checks every achievement not yet unlocked; those that need a completed level only when
	/// levelCompleted is true.
	/// </summary>
	public void UpdateAchievements(MonsterRunner runner, GameSummaryData gameSummary, LevelResultsContainer levelResultsContainer, bool levelCompleted)
	{
		foreach (AchievementBase achievement in LoadAchievements())
		{
			if (achievement.State != AchievementState.Unlocked && (levelCompleted || !achievement.IsLevelCompletedRequired))
			{
				achievement.CheckIfUnlocked(runner, gameSummary, levelResultsContainer);
			}
		}
	}

	private List<AchievementBase> LoadAchievements()
	{
		List<AchievementBase> achievements = new List<AchievementBase>();

		foreach (AchievementData data in GooglePlayGameServicesWrapper.Instance().GetAchievementData())
		{
			AchievementBase achievement = AchievementFactory.GetAchievement(data.Name, data.Id, data.State, data.CurrentSteps, data.TotalSteps);

			if (achievement != null)
			{
				achievements.Add(achievement);
			}
		}

		return achievements;
	}
}
