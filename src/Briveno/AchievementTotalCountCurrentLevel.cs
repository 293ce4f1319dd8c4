/*
 * Earns an achievement when one figure of the current level reaches a total: the coins, the
 * enemies destroyed, the highest coin bonus multiplier, or the times the level was retried.
 */
namespace Briveno
{
public class AchievementTotalCountCurrentLevel : AchievementBase
{

	private int total;
	private CurrentLevelTotalType totalType;


	public AchievementTotalCountCurrentLevel(string name, string id, AchievementState achievementState, string nextAchievementId
		, bool isLevelCompletedRequired, int total, CurrentLevelTotalType totalType)
		: base(name, id, achievementState, nextAchievementId, isLevelCompletedRequired)
	{
		this.total = total;
		this.totalType = totalType;
	}

	public override bool CheckIfUnlocked(MonsterRunner runner, GameSummaryData gameSummary, LevelResultsContainer levelResultsContainer)
	{
		int count = 0;

		switch (totalType)
		{
			case CurrentLevelTotalType.Coins:
				count = runner.Coins;
				break;
			case CurrentLevelTotalType.EnemiesDestroyed:
				count = runner.EnemiesDestroyed;
				break;
			case CurrentLevelTotalType.BonusMultiplier:
				count = runner.BonusMultiplierMax;
				break;
			case CurrentLevelTotalType.LevelRetries:
				count = gameSummary.TimesLevelRetried;
				break;
		}

		if (count >= total)
		{
			UnlockAchievement();
			return true;
		}

		return false;
	}


	/// <summary>
	/// Selects which runner or summary figure CheckIfUnlocked reads.
	/// </summary>
	public enum CurrentLevelTotalType
	{
		Coins,
		EnemiesDestroyed,
		BonusMultiplier,
		LevelRetries
	}
}
}
