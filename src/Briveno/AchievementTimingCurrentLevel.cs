/*
 * Earns an achievement for a completed level played within a time limit, or for one that took at
 * least a given time, as set by a flag.
 */
namespace Briveno
{
public class AchievementTimingCurrentLevel : AchievementBase
{

	private long milliseconds;
	private bool isTimeLimit;


	public AchievementTimingCurrentLevel(string name, string id, AchievementState achievementState, string nextAchievementId
		, long milliseconds, bool isTimeLimit)
		: base(name, id, achievementState, nextAchievementId, true)
	{
		this.milliseconds = milliseconds;
		this.isTimeLimit = isTimeLimit;
	}

	public override bool CheckIfUnlocked(MonsterRunner runner, GameSummaryData gameSummary, LevelResultsContainer levelResultsContainer)
	{
		// With the flag set the run must take at most the time, otherwise at least the time.
		bool timingPassed = isTimeLimit ? runner.PlayingTimeInMilliSec <= milliseconds
			: runner.PlayingTimeInMilliSec >= milliseconds;

		if (timingPassed)
		{
			UnlockAchievement();
			return true;
		}

		return false;
	}
}
}
