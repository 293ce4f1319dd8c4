/*
 * Shared state and online actions for one achievement. Subclasses decide in CheckIfUnlocked
 * whether play results earn it, then call UnlockAchievement. That call sends the unlock to Google
 * Play Games only from the Revealed state and sets State to Unlocked. A later call on the same
 * object therefore sends nothing.
 */
using UnityEngine;

namespace Briveno
{
public abstract class AchievementBase {

	protected AchievementBase(string name, string id, AchievementState achievementState, string nextAchievementId, bool isLevelCompletedRequired)
	{
		Name = name;
		Id = id;
		State = achievementState;
		NextAchievementId = nextAchievementId;
		IsLevelCompletedRequired = isLevelCompletedRequired;
	}

	public string Id { get; set; }
	public bool IsLevelCompletedRequired { get; set; }
	public string Name { get; set; }
	public string NextAchievementId { get; set; }
	public AchievementState State { get; set; }

	/// <summary>
	/// Reports Standard unless a subclass overrides it, as the incremental achievement does.
	/// </summary>
	public virtual AchievementType Type
	{
		get { return AchievementType.Standard; }
	}

	/// <summary>
	/// Reveals NextAchievementId only once this achievement's own State is Unlocked and the id is
	/// non-empty; it does not change State.
	/// </summary>
	public void RevealNextAchievement()
	{
		if (State == AchievementState.Unlocked && !string.IsNullOrEmpty(NextAchievementId))
		{
			if (Debug.isDebugBuild)
			{
				Debug.Log("Revealing next Achievement: " + NextAchievementId);
			}
			
			GooglePlayGameServicesWrapper.Instance().RevealAchievement(NextAchievementId);
		}
	}

	/// <summary>
	/// Hidden or already Unlocked achievements are ignored, so at most one unlock request is sent
	/// per object.
	/// </summary>
	public void UnlockAchievement()
	{
		if (State == AchievementState.Revealed)
		{
			if (Debug.isDebugBuild)
			{
				Debug.Log("Unlocking Achievement: " + Name);
			}

			GooglePlayGameServicesWrapper.Instance().UnlockAchievement(Id);
			State = AchievementState.Unlocked;
			RevealNextAchievement();
		}
	}

	/// <summary>
	/// Each subclass reads runner, summary and level results here and returns whether it counts as
	/// unlocked.
	/// </summary>
	public abstract bool CheckIfUnlocked(MonsterRunner runner, GameSummaryData gameSummary, LevelResultsContainer levelResultsContainer);

}
}
