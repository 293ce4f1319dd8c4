/*
 * Builds the achievement object for a Google Play id from a fixed table. Each case picks a
 * subclass, its thresholds or counter type, and whether a completed level is needed. Chained ids
 * name the next id to reveal. Entries ending a chain pass DoesNotRevealAchievement;
 * RevealNextAchievement's IsNullOrEmpty check skips that id. currentStep and totalSteps are used
 * only by the incremental cases, where they carry the server's progress.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Briveno
{
public static class AchievementFactory
{

	private static Dictionary<string, int> StageLevelStars;

	/// <summary>
	/// These names make the level-completed flag and the empty next id readable in the constructor
	/// calls below.
	/// </summary>
	private const bool DoesNotNeedLevelCompleted = false;
	private const string DoesNotRevealAchievement = "";
	private const bool NeedLevelCompleted = true;

	/// <summary>
	/// Returns null for any id not listed, so callers must check the result before using it.
	/// </summary>
	public static AchievementBase GetAchievement(string name, string id, AchievementState achievementState, int currentStep, int totalSteps)
	{

		AchievementBase achievement = null;

		switch (id)
		{
			// Coin chain: ids 01, 02, 03 and 04 need 200, 300, 400 and 500 coins in one completed
			// level, each naming the next.
			case "ACHIEVEMENT_ID_01":
				achievement = new AchievementTotalCountCurrentLevel(name, id, achievementState, "ACHIEVEMENT_ID_02"
						, NeedLevelCompleted, 200, AchievementTotalCountCurrentLevel.CurrentLevelTotalType.Coins);
				break;
			case "ACHIEVEMENT_ID_02":
				achievement = new AchievementTotalCountCurrentLevel(name, id, achievementState, "ACHIEVEMENT_ID_03"
						, NeedLevelCompleted, 300, AchievementTotalCountCurrentLevel.CurrentLevelTotalType.Coins);
				break;
			case "ACHIEVEMENT_ID_03":
				achievement = new AchievementTotalCountCurrentLevel(name, id, achievementState, "ACHIEVEMENT_ID_04"
						, NeedLevelCompleted, 400, AchievementTotalCountCurrentLevel.CurrentLevelTotalType.Coins);
				break;
			case "ACHIEVEMENT_ID_04":
				achievement = new AchievementTotalCountCurrentLevel(name, id, achievementState, DoesNotRevealAchievement
						, NeedLevelCompleted, 500, AchievementTotalCountCurrentLevel.CurrentLevelTotalType.Coins);
				break;
			// Ids 05–07 share one fall-off-cliff counter; only the server-supplied totalSteps
			// tells them apart. A level need not be completed.
			case "ACHIEVEMENT_ID_05":
			case "ACHIEVEMENT_ID_06":
			case "ACHIEVEMENT_ID_07":
				achievement = new AchievementIncremental(name, id, achievementState, DoesNotRevealAchievement
						, DoesNotNeedLevelCompleted, currentStep, totalSteps, AchievementIncremental.IncrementType.FallOffCliff);
				break;
			// Enemies-destroyed chain: 2, 5 and then 10 in a completed level.
			case "ACHIEVEMENT_ID_08":
				achievement = new AchievementTotalCountCurrentLevel(name, id, achievementState, "ACHIEVEMENT_ID_09"
					, NeedLevelCompleted, 2, AchievementTotalCountCurrentLevel.CurrentLevelTotalType.EnemiesDestroyed);
				break;
			case "ACHIEVEMENT_ID_09":
				achievement = new AchievementTotalCountCurrentLevel(name, id, achievementState, "ACHIEVEMENT_ID_10"
					, NeedLevelCompleted, 5, AchievementTotalCountCurrentLevel.CurrentLevelTotalType.EnemiesDestroyed);
				break;
			case "ACHIEVEMENT_ID_10":
				achievement = new AchievementTotalCountCurrentLevel(name, id, achievementState, DoesNotRevealAchievement
					, NeedLevelCompleted, 10, AchievementTotalCountCurrentLevel.CurrentLevelTotalType.EnemiesDestroyed);
				break;
			// Ids 11 and 12 pass 60000 with true and 180000 with false straight to
			// AchievementTimingCurrentLevel.
			case "ACHIEVEMENT_ID_11":
				achievement = new AchievementTimingCurrentLevel(name, id, achievementState, DoesNotRevealAchievement
						, 60000, true);
				break;
			case "ACHIEVEMENT_ID_12":
				achievement = new AchievementTimingCurrentLevel(name, id, achievementState, DoesNotRevealAchievement
						, 180000, false);
				break;
			// With flags (true, false), id 13 needs only zero lives collected. Losing lives still
			// passes, as AchievementHeartsCurrentLevel's checks show.
			case "ACHIEVEMENT_ID_13":
				achievement = new AchievementHeartsCurrentLevel(name, id, achievementState, DoesNotRevealAchievement
						, true, false);
				break;
			// With flags (true, true), id 14 needs zero lives collected and zero lost in the
			// level.
			case "ACHIEVEMENT_ID_14":
				achievement = new AchievementHeartsCurrentLevel(name, id, achievementState, DoesNotRevealAchievement
						, true, true);
				break;
			case "ACHIEVEMENT_ID_15":
			case "ACHIEVEMENT_ID_16":
			case "ACHIEVEMENT_ID_17":
				// Lifetime enemies destroyed, sent as the gap between the summary total and
				// currentStep.
				achievement = new AchievementIncremental(name, id, achievementState, DoesNotRevealAchievement, NeedLevelCompleted, currentStep, totalSteps, AchievementIncremental.IncrementType.DestroyedEnemies);
				break;
			case "ACHIEVEMENT_ID_18":
			case "ACHIEVEMENT_ID_19":
			case "ACHIEVEMENT_ID_20":
				// Lives lost to enemies in the current run, counted whether or not the level was
				// completed.
				achievement = new AchievementIncremental(name, id, achievementState, DoesNotRevealAchievement
					, DoesNotNeedLevelCompleted, currentStep, totalSteps, AchievementIncremental.IncrementType.HurtByEnemies);
				break;
			case "ACHIEVEMENT_ID_21":
			case "ACHIEVEMENT_ID_22":
			case "ACHIEVEMENT_ID_23":
				// Lifetime bosses destroyed, counted only after a completed level.
				achievement = new AchievementIncremental(name, id, achievementState, DoesNotRevealAchievement
					, NeedLevelCompleted, currentStep, totalSteps, AchievementIncremental.IncrementType.DestroyedBosses);
				break;
			case "ACHIEVEMENT_ID_24":
			case "ACHIEVEMENT_ID_25":
			case "ACHIEVEMENT_ID_26":
				// Lifetime wasted power-ups.
				achievement = new AchievementIncremental(name, id, achievementState, DoesNotRevealAchievement
					, NeedLevelCompleted, currentStep, totalSteps, AchievementIncremental.IncrementType.PowerUpsWasted);
				break;
			case "ACHIEVEMENT_ID_27":
			case "ACHIEVEMENT_ID_28":
			case "ACHIEVEMENT_ID_29":
				// Lifetime used power-ups.
				achievement = new AchievementIncremental(name, id, achievementState, DoesNotRevealAchievement, NeedLevelCompleted, currentStep, totalSteps
					, AchievementIncremental.IncrementType.PowerUpsUsed);
				break;
			// Bonus multiplier chain: 3, 4, 5 and then 10, each in a completed level.
			case "ACHIEVEMENT_ID_30":
				achievement = new AchievementTotalCountCurrentLevel(name, id, achievementState, "ACHIEVEMENT_ID_31"
					, NeedLevelCompleted, 3, AchievementTotalCountCurrentLevel.CurrentLevelTotalType.BonusMultiplier);
				break;
			case "ACHIEVEMENT_ID_31":
				achievement = new AchievementTotalCountCurrentLevel(name, id, achievementState, "ACHIEVEMENT_ID_32"
					, NeedLevelCompleted, 4, AchievementTotalCountCurrentLevel.CurrentLevelTotalType.BonusMultiplier);
				break;
			case "ACHIEVEMENT_ID_32":
				achievement = new AchievementTotalCountCurrentLevel(name, id, achievementState, "ACHIEVEMENT_ID_33"
					, NeedLevelCompleted, 5, AchievementTotalCountCurrentLevel.CurrentLevelTotalType.BonusMultiplier);
				break;
			case "ACHIEVEMENT_ID_33":
				achievement = new AchievementTotalCountCurrentLevel(name, id, achievementState, DoesNotRevealAchievement
					, NeedLevelCompleted, 10, AchievementTotalCountCurrentLevel.CurrentLevelTotalType.BonusMultiplier);
				break;
			// Retry chain: 5, 15 and then 50 retries of a level, with no completion needed.
			case "ACHIEVEMENT_ID_34":
				achievement = new AchievementTotalCountCurrentLevel(name, id, achievementState, "ACHIEVEMENT_ID_35"
					, DoesNotNeedLevelCompleted, 5, AchievementTotalCountCurrentLevel.CurrentLevelTotalType.LevelRetries);
				break;
			case "ACHIEVEMENT_ID_35":
				achievement = new AchievementTotalCountCurrentLevel(name, id, achievementState, "ACHIEVEMENT_ID_36"
					, DoesNotNeedLevelCompleted, 15, AchievementTotalCountCurrentLevel.CurrentLevelTotalType.LevelRetries);
				break;
			case "ACHIEVEMENT_ID_36":
				achievement = new AchievementTotalCountCurrentLevel(name, id, achievementState, DoesNotRevealAchievement
				, DoesNotNeedLevelCompleted, 50, AchievementTotalCountCurrentLevel.CurrentLevelTotalType.LevelRetries);
				break;
			// Lifetime star total across all level results.
			case "ACHIEVEMENT_ID_37":
			case "ACHIEVEMENT_ID_38":
			case "ACHIEVEMENT_ID_39":
				achievement = new AchievementIncremental(name, id, achievementState, DoesNotRevealAchievement, NeedLevelCompleted, currentStep, totalSteps
					, AchievementIncremental.IncrementType.Stars);
				break;
			// Stage stars: AchievementIncremental sums stages 1 through totalSteps / 15. For
			// example, totalSteps 45 covers stages 1–3.
			case "ACHIEVEMENT_ID_40":
			case "ACHIEVEMENT_ID_41":
				achievement = new AchievementIncremental(name, id, achievementState, DoesNotRevealAchievement, NeedLevelCompleted, currentStep, totalSteps
					, AchievementIncremental.IncrementType.Stages);
				break;
			// Lifetime count of levels given up, with no completion needed.
			case "ACHIEVEMENT_ID_42":
			case "ACHIEVEMENT_ID_43":
				achievement = new AchievementIncremental(name, id, achievementState, DoesNotRevealAchievement
					, DoesNotNeedLevelCompleted, currentStep, totalSteps, AchievementIncremental.IncrementType.GiveUpLevel);
				break;
		}

		return achievement;
	}

}
}
