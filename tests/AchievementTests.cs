/*
 * Checks achievements against the achievement data kept by GooglePlayGameServicesWrapper, which
 * the base constructor resets for each test. A test sets counters on the runner or on this class's
 * own summary and results. It then reaches the achievements in one of three ways: by playing to
 * the finish line, by clicking the results panel's button, by calling
 * AchievementManager.UpdateAchievements, or by building one achievement with AchievementFactory
 * and calling CheckIfUnlocked. Outcomes are read back as each id's state and steps, and unlock
 * messages are counted in Engine.Printed.
 */
using System.Collections.Generic;
using Briveno;
using UnityEngine;
using Xunit;

/// <summary>
/// The achievements, checked from the finish line and the results panel's button, the
/// factory's table and the rule of each achievement kind.
/// </summary>
public class AchievementTests : GameTest
{
	/// <summary>
	/// Instances of this test's own, not the containers' singletons, so their counters reach only
	/// the checks they are passed to.
	/// </summary>
	private readonly GameSummaryData summary = new GameSummaryData();
	private readonly LevelResultsContainer results = new LevelResultsContainer();

	/// <summary>
	/// Find gives null for an id that is not in the list, and State then throws
	/// NullReferenceException.
	/// </summary>
	private static AchievementData Data(string id)
	{
		return GooglePlayGameServicesWrapper.Instance().GetAchievementData().Find(a => a.Id == id);
	}

	private static AchievementState State(string id)
	{
		return Data(id).State;
	}

	/// <summary>
	/// Counts exact matches, so a test can show that an unlock line went out once and no more.
	/// </summary>
	private static int Sent(string line)
	{
		return Engine.Printed.FindAll(printed => printed == line).Count;
	}

	/// <summary>
	/// Builds a fresh achievement at the given state and steps and returns whether it unlocked; the
	/// default Revealed makes it eligible, and the tests read the resulting state back from the
	/// wrapper.
	/// </summary>
	private bool Check(string id, AchievementState state = AchievementState.Revealed, int currentStep = 0, int totalSteps = 0)
	{
		return AchievementFactory.GetAchievement("Name", id, state, currentStep, totalSteps).CheckIfUnlocked(Runner, summary, results);
	}

	/// <summary>
	/// Goals pass in order up to the star count: Stars(6, 2) passes goals 0 and 1 of level 6 and
	/// fails goal 2.
	/// </summary>
	private static LevelResult Stars(int level, int stars)
	{
		return new LevelResult(new GoalResult(level, 0, stars > 0), new GoalResult(level, 1, stars > 1), new GoalResult(level, 2, stars > 2));
	}

	[Fact]
	public void FinishedLevelsUnlockTheCoinChainAndTheButtonChecksTheRest()
	{
		Debug.isDebugBuild = true;
		// 200 coins is the threshold of ACHIEVEMENT_ID_01, so this finish unlocks it and reveals
		// ACHIEVEMENT_ID_02.
		RunToFinish(200);
		Assert.Equal(AchievementState.Unlocked, State("ACHIEVEMENT_ID_01"));
		Assert.Equal(AchievementState.Revealed, State("ACHIEVEMENT_ID_02"));
		Assert.Equal(1, Sent("Unlocking Achievement: Achievement 01"));

		Runner.Coins = 300;
		Runner.TimesFellOffCliff = 2;
		// At 300 coins the button still leaves ACHIEVEMENT_ID_02 revealed and sends no second
		// unlock line, yet it adds the two falls as steps of ACHIEVEMENT_ID_05.
		Click(Scenes.Hud.LevelResults.transform.FindChild("ButtonAchievements").gameObject);
		Assert.Equal(1, Sent("Unlocking Achievement: Achievement 01"));
		Assert.Equal(AchievementState.Revealed, State("ACHIEVEMENT_ID_02"));
		Assert.Equal(2, Data("ACHIEVEMENT_ID_05").CurrentSteps);

		// The same 300 coins at a finish do unlock ACHIEVEMENT_ID_02; ACHIEVEMENT_ID_01, already
		// unlocked, is not sent again.
		RunToFinish(300);
		Assert.Equal(AchievementState.Unlocked, State("ACHIEVEMENT_ID_02"));
		Assert.Equal(AchievementState.Revealed, State("ACHIEVEMENT_ID_03"));
		Assert.Equal(1, Sent("Unlocking Achievement: Achievement 01"));
	}

	[Fact]
	public void TheFactoryBuildsEveryServiceIdAndNoOther()
	{
		foreach (AchievementData data in GooglePlayGameServicesWrapper.Instance().GetAchievementData())
		{
			Assert.NotNull(AchievementFactory.GetAchievement(data.Name, data.Id, data.State, data.CurrentSteps, data.TotalSteps));
		}
		// An id outside the list and an empty id both give null.
		Assert.Null(AchievementFactory.GetAchievement("Name", "ACHIEVEMENT_ID_44", AchievementState.Revealed, 0, 0));
		Assert.Null(AchievementFactory.GetAchievement("Name", "", AchievementState.Revealed, 0, 0));
	}

	/// <summary>
	/// Each row gives an id, its threshold, the id it reveals and whether it needs a completed
	/// level; only the row's own counter is set and the others are zeroed.
	/// </summary>
	[Theory]
	[InlineData("ACHIEVEMENT_ID_01", 200, "ACHIEVEMENT_ID_02", true)]
	[InlineData("ACHIEVEMENT_ID_08", 2, "ACHIEVEMENT_ID_09", true)]
	[InlineData("ACHIEVEMENT_ID_30", 3, "ACHIEVEMENT_ID_31", true)]
	[InlineData("ACHIEVEMENT_ID_34", 5, "ACHIEVEMENT_ID_35", false)]
	public void TotalCountUnlocksAtItsThresholdAndRevealsTheNext(string id, int total, string next, bool needsCompletedLevel)
	{
		LoadLevel(1);
		Assert.Equal(needsCompletedLevel, AchievementFactory.GetAchievement("Name", id, AchievementState.Revealed, 0, 0).IsLevelCompletedRequired);
		// One below the threshold must fail and leave the next hidden; at the threshold it unlocks
		// and reveals the next, e.g. ACHIEVEMENT_ID_08 with 1 and then 2 enemies destroyed.
		foreach (int count in new[] { total - 1, total })
		{
			Runner.Coins = id == "ACHIEVEMENT_ID_01" ? count : 0;
			Runner.EnemiesDestroyed = id == "ACHIEVEMENT_ID_08" ? count : 0;
			Runner.BonusMultiplierMax = id == "ACHIEVEMENT_ID_30" ? count : 0;
			summary.TimesLevelRetried = id == "ACHIEVEMENT_ID_34" ? count : 0;
			Assert.Equal(count == total, Check(id));
			Assert.Equal(count == total ? AchievementState.Unlocked : AchievementState.Revealed, State(id));
			Assert.Equal(count == total ? AchievementState.Revealed : AchievementState.Hidden, State(next));
		}
	}

	/// <summary>
	/// ACHIEVEMENT_ID_11 fails at 60.02 s and passes at 60 s, a limit; ACHIEVEMENT_ID_12 fails at
	/// 60 s and passes at 180 s, a minimum.
	/// </summary>
	[Fact]
	public void TimingIsALimitOrAMinimumByItsFlag()
	{
		LoadLevel(1);
		Runner.PlayingTime = 60.02f;
		Assert.False(Check("ACHIEVEMENT_ID_11"));
		Runner.PlayingTime = 60f;
		Assert.True(Check("ACHIEVEMENT_ID_11"));
		Assert.False(Check("ACHIEVEMENT_ID_12"));
		Runner.PlayingTime = 180f;
		Assert.True(Check("ACHIEVEMENT_ID_12"));
		Assert.Equal(AchievementState.Unlocked, State("ACHIEVEMENT_ID_11"));
		Assert.Equal(AchievementState.Unlocked, State("ACHIEVEMENT_ID_12"));
	}

	/// <summary>
	/// ACHIEVEMENT_ID_13 fails only on a collected life and ignores lost ones, while
	/// ACHIEVEMENT_ID_14 fails only on lost lives.
	/// </summary>
	[Fact]
	public void HeartsChecksOnlyTheFlagsSet()
	{
		LoadLevel(1);
		Runner.LivesCollected = 1;
		Assert.False(Check("ACHIEVEMENT_ID_13"));
		Runner.LivesCollected = 0;
		Runner.LivesLost = 2;
		Assert.False(Check("ACHIEVEMENT_ID_14"));
		Assert.True(Check("ACHIEVEMENT_ID_13"));
		Runner.LivesLost = 0;
		Assert.True(Check("ACHIEVEMENT_ID_14"));
		Assert.Equal(AchievementState.Unlocked, State("ACHIEVEMENT_ID_13"));
		Assert.Equal(AchievementState.Unlocked, State("ACHIEVEMENT_ID_14"));
	}

	/// <summary>
	/// With the flag false no steps are sent; two calls with the same 10 enemies leave 10 steps,
	/// not 20, so only the difference from the stored steps is sent.
	/// </summary>
	[Fact]
	public void IncrementalSendsEachGapOnceAndUnlocksAtTheTotal()
	{
		LoadLevel(1);
		summary.AddEnemiesDestroyed(10);
		AchievementManager.GetInstance().UpdateAchievements(Runner, summary, results, false);
		Assert.Equal(0, Data("ACHIEVEMENT_ID_15").CurrentSteps);
		AchievementManager.GetInstance().UpdateAchievements(Runner, summary, results, true);
		AchievementManager.GetInstance().UpdateAchievements(Runner, summary, results, true);
		Assert.Equal(10, Data("ACHIEVEMENT_ID_15").CurrentSteps);
		Assert.Equal(AchievementState.Revealed, State("ACHIEVEMENT_ID_15"));

		// 25 enemies reach ACHIEVEMENT_ID_15's total of 25 and unlock it; five falls unlock
		// ACHIEVEMENT_ID_05 and give ACHIEVEMENT_ID_06 five steps.
		summary.AddEnemiesDestroyed(15);
		Runner.TimesFellOffCliff = 5;
		AchievementManager.GetInstance().UpdateAchievements(Runner, summary, results, true);
		Assert.Equal(AchievementState.Unlocked, State("ACHIEVEMENT_ID_15"));
		Assert.Equal(25, Data("ACHIEVEMENT_ID_16").CurrentSteps);
		Assert.Equal(AchievementState.Unlocked, State("ACHIEVEMENT_ID_05"));
		Assert.Equal(5, Data("ACHIEVEMENT_ID_06").CurrentSteps);
	}

	/// <summary>
	/// Levels 1, 6 and 21 hold 3, 2 and 1 stars: ACHIEVEMENT_ID_40 counts level 1 alone (3),
	/// ACHIEVEMENT_ID_41 counts levels 1 and 6 (5), and ACHIEVEMENT_ID_37 counts all three (6).
	/// </summary>
	[Fact]
	public void StageStarsCountOnlyTheStagesOfTheTotal()
	{
		LoadLevel(1);
		results.LevelResults = new Dictionary<int, LevelResult> { { 1, Stars(1, 3) }, { 6, Stars(6, 2) }, { 21, Stars(21, 1) } };
		AchievementManager.GetInstance().UpdateAchievements(Runner, summary, results, true);
		Assert.Equal(3, Data("ACHIEVEMENT_ID_40").CurrentSteps);
		Assert.Equal(5, Data("ACHIEVEMENT_ID_41").CurrentSteps);
		Assert.Equal(6, Data("ACHIEVEMENT_ID_37").CurrentSteps);
	}

	/// <summary>
	/// The counters are enough to unlock ACHIEVEMENT_ID_02 and to step ACHIEVEMENT_ID_15, yet
	/// neither changes while it is hidden, and ACHIEVEMENT_ID_03 is not revealed.
	/// </summary>
	[Fact]
	public void HiddenAchievementsAreNeitherUnlockedNorIncremented()
	{
		LoadLevel(1);
		Runner.Coins = 300;
		summary.AddEnemiesDestroyed(10);
		Check("ACHIEVEMENT_ID_02", AchievementState.Hidden);
		Check("ACHIEVEMENT_ID_15", AchievementState.Hidden, 0, 25);
		Assert.Equal(AchievementState.Hidden, State("ACHIEVEMENT_ID_02"));
		Assert.Equal(AchievementState.Hidden, State("ACHIEVEMENT_ID_03"));
		Assert.Equal(0, Data("ACHIEVEMENT_ID_15").CurrentSteps);
	}
}
