/*
 * Earns an achievement for a level played without collecting and/or without losing lives, as set
 * by two flags.
 */
namespace Briveno
{
public class AchievementHeartsCurrentLevel : AchievementBase
{

	private bool noLivesGained;
	private bool noLivesLost;


	public AchievementHeartsCurrentLevel(string name, string id, AchievementState achievementState, string nextAchievementId
		, bool noLivesGained, bool noLivesLost)
		: base(name, id, achievementState, nextAchievementId, true)
	{
		this.noLivesGained = noLivesGained;
		this.noLivesLost = noLivesLost;
	}

	public override bool CheckIfUnlocked(MonsterRunner runner, GameSummaryData gameSummary, LevelResultsContainer levelResultsContainer)
	{
		// A flag that is false makes its check pass outright. For example, flags (true, false)
		// with 0 collected and 2 lost still pass.
		bool gainLivesPassed = noLivesGained ? runner.LivesCollected == 0 : true;
		bool loseLivesPassed = noLivesLost ? runner.LivesLost == 0 : true;

		if (gainLivesPassed && loseLivesPassed)
		{
			// Returns true even when UnlockAchievement sends nothing because State isn't Revealed.
			UnlockAchievement();
			return true;
		}

		return false;
	}
}
}
