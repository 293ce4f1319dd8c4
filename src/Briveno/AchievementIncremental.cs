/*
 * Progress-based achievement that sends increments to Google Play Games and tracks CurrentStep
 * locally against TotalSteps.
 */
using UnityEngine;

namespace Briveno
{
public class AchievementIncremental : AchievementBase
{

	private IncrementType incrementType;

	public AchievementIncremental(string name, string id, AchievementState achievementState, string nextAchievementId
		, bool isLevelCompletedRequired, int currentStep, int totalSteps, IncrementType incrementType)
		: base(name, id, achievementState, nextAchievementId, isLevelCompletedRequired)
	{
		this.incrementType = incrementType;
		this.CurrentStep = currentStep;
		this.TotalSteps = totalSteps;
	}

	public int CurrentStep { get; set; }
	public int TotalSteps { get; set; }

	public override AchievementType Type
	{
		get { return AchievementType.Incremental; }
	}

	/// <summary>
	/// Per-run runner counts are sent whole. Lifetime totals from the summary or level results are
	/// sent as their gap above CurrentStep, so repeated checks don't double-count. For example, a
	/// total of 130 with CurrentStep 100 sends 30. Always returns false, even when progress is
	/// made.
	/// </summary>
	public override bool CheckIfUnlocked(MonsterRunner runner, GameSummaryData gameSummary, LevelResultsContainer levelResultsContainer)
	{

		int increment = 0;

		switch (incrementType)
		{
			case IncrementType.FallOffCliff:
				increment = runner.TimesFellOffCliff;
				break;
			case IncrementType.HurtByEnemies:
				increment = runner.LivesLostFromEnemy;
				break;
			case IncrementType.DestroyedEnemies:
				increment = gameSummary.TotalEnemiesDestroyed - CurrentStep;
				break;
			case IncrementType.DestroyedBosses:
				increment = gameSummary.TotalBossesDestroyed - CurrentStep;
				break;
			case IncrementType.PowerUpsWasted:
				increment = gameSummary.TotalPowerUpsWasted - CurrentStep;
				break;
			case IncrementType.PowerUpsUsed:
				increment = gameSummary.TotalPowerUpsUsed - CurrentStep;
				break;
			case IncrementType.Stars:
				increment = levelResultsContainer.GetTotalStars() - CurrentStep;
				break;
			case IncrementType.Stages:
				// A TotalSteps of 30, for example, sums stars from stages 1 and 2 only.
				int numStages = TotalSteps / 15; // There are 15 steps per stage
				int totalStars = 0;
				// Stages are one-index based. Stages are 1, 2, 3...
				for (int stage = 1; stage <= numStages; stage++)
				{
					totalStars += levelResultsContainer.GetStarsInStage(stage);
				}
				increment = totalStars - CurrentStep;
				break;
			case IncrementType.GiveUpLevel:
				increment = gameSummary.LevelsGivenUp - CurrentStep;
				break;
		}

		// A zero or negative gap sends nothing, so a total below CurrentStep never lowers
		// progress.
		if (increment > 0)
		{
			IncrementAchievement(increment);
		}

		return false;
	}

	private void IncrementAchievement(int increment)
	{
		// Outside Revealed, nothing is sent and CurrentStep stays put, so lifetime-total types
		// resend the same gap on a later check.
		if (State == AchievementState.Revealed)
		{
			if (Debug.isDebugBuild)
			{
				Debug.Log("Incrementing Achievement: " + Name + " " + increment);
			}

			GooglePlayGameServicesWrapper.Instance().IncrementAchievement(Id, increment);
			CurrentStep += increment;

			// Crossing TotalSteps marks it Unlocked, and later increments are then skipped.
			if (CurrentStep >= TotalSteps)
			{
				State = AchievementState.Unlocked;
			}

			RevealNextAchievement();
		}
	}


	/// <summary>
	/// Selects which runner, summary or level-results value CheckIfUnlocked reads.
	/// </summary>
	public enum IncrementType
	{
		FallOffCliff,
		HurtByEnemies,
		DestroyedEnemies,
		DestroyedBosses,
		PowerUpsWasted,
		PowerUpsUsed,
		Stars,
		Stages,
		GiveUpLevel
	}
}
}
