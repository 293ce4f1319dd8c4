/*
 * Checks how level results and the game summary are stored and merged, locally and through
 * GooglePlayGameServicesWrapper, along with PlayerPrefsFast and the level select and preview
 * screens that read them. Level results use cloud key 0 and the file 0.bin, the summary key 1 and
 * 1.bin. Helpers build containers from plain flags and figures. Forget clears a private static
 * field by reflection so the next GetInstance or preference read goes back to storage, as on a
 * fresh launch. StartGame runs the start scene until the level select is loaded, and the start-up
 * load and sync tests check its outcome.
 */
using System.IO;
using System.Reflection;
using Briveno;
using UnityEngine;
using Xunit;

/// <summary>
/// Start-up, saves, preferences, the level select and its preview.
/// </summary>
public class SaveTests : GameTest
{
	private static GooglePlayGameServicesWrapper Cloud
	{
		get { return GooglePlayGameServicesWrapper.Instance(); }
	}

	/// <summary>
	/// Goals are numbered 0, 1 and 2 and each gets the given passed flag.
	/// </summary>
	private static LevelResult Result(int level, bool one, bool two, bool three)
	{
		return new LevelResult(new GoalResult(level, 0, one), new GoalResult(level, 1, two), new GoalResult(level, 2, three));
	}

	private static LevelResultsContainer Results(params LevelResult[] results)
	{
		LevelResultsContainer container = new LevelResultsContainer();
		foreach (LevelResult result in results)
		{
			// Keyed by the level of the first goal; a later result for the same level replaces an
			// earlier one.
			container.LevelResults[result.GoalResults[0].Level] = result;
		}
		return container;
	}

	private static GameSummaryContainer Summary(int highest, int coins, int levelRetried = 0, int timesRetried = 0)
	{
		GameSummaryContainer container = new GameSummaryContainer();
		container.GameSummaryData.HighestLevelUnlocked = highest;
		container.GameSummaryData.TotalCoinsCollected = coins;
		container.GameSummaryData.LevelRetried = levelRetried;
		container.GameSummaryData.TimesLevelRetried = timesRetried;
		return container;
	}

	private static bool[] Passed(LevelResultsContainer container, int level)
	{
		// Flags come back in goal order 0, 1, 2, matching the order of the arguments to Result.
		return System.Array.ConvertAll(container.LevelResults[level].GoalResults, g => g.Passed);
	}

	/// <summary>
	/// As when the game is launched: nothing is loaded yet, the saves are read on first use.
	/// </summary>
	private static void Forget(System.Type type, string field)
	{
		// The field name must match a private static field exactly; otherwise GetField returns
		// null and the call throws.
		type.GetField(field, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
	}

	/// <summary>
	/// Loads the start scene and runs until the level select is loaded; returns the loading bar.
	/// </summary>
	private static UISlider StartGame()
	{
		// Cleared so that log checks only see lines printed during this start.
		Engine.Printed.Clear();
		Application.LoadLevel(Scenes.Start);
		// The bar is taken before any frame runs and must read 1 once the level select has loaded.
		UISlider bar = GameObject.FindWithTag("LevelLoadScreen").GetComponentInChildren<UISlider>();
		RunUntil(() => Application.loadedLevelName == Scenes.LevelSelect, 10);
		return bar;
	}

	[Fact]
	public void StartSavesLocalToEmptyCloudThenMergesTheCloudCopy()
	{
		Debug.isDebugBuild = true;
		LevelResultIo.SaveLevelResultsLocal(Results(Result(1, true, false, false)));
		GameSummaryIo.SaveGameSummaryLocal(Summary(3, 10));

		// With nothing in the cloud, the first start uploads the local level results and summary
		// to keys 0 and 1.
		Assert.Equal(1f, StartGame().sliderValue);
		Assert.Contains("Loading Achievements succeeded", Engine.Printed);
		Assert.NotNull(Cloud.GetKeyLoadedData(0));
		Assert.NotNull(Cloud.GetKeyLoadedData(1));
		Assert.Equal(new[] { true, false, false }, Passed(LevelResultIo.GetLevelResultsFromCloud(), 1));
		Assert.Equal(3, GameSummaryIo.GetGameSummaryFromCloud().GameSummaryData.HighestLevelUnlocked);

		// The cloud now holds level 1 [F,T,F] and level 2 [F,F,T] against local level 1 [T,F,F],
		// and a summary of (2, 40) against local (3, 10).
		Cloud.SaveToCloud(0, Results(Result(1, false, true, false), Result(2, false, false, true)).GetBytes());
		Cloud.SaveToCloud(1, Summary(2, 40).GetBytes());
		// Signed out, achievements fail to load but the saves are still merged: level 1 becomes
		// [T,T,F], level 2 [F,F,T] and the summary (3, 40), taking the larger highest level and
		// coin count.
		Cloud.SignedIn = false;
		Assert.Equal(1f, StartGame().sliderValue);
		Assert.Contains("Loading Achievements failed", Engine.Printed);
		// The in-memory instance, the local file and the cloud copy must all agree after the
		// merge.
		foreach (LevelResultsContainer results in new[] { LevelResultsContainer.GetInstance(), LevelResultIo.LoadLevelResultsLocal(), LevelResultIo.GetLevelResultsFromCloud() })
		{
			Assert.Equal(new[] { true, true, false }, Passed(results, 1));
			Assert.Equal(new[] { false, false, true }, Passed(results, 2));
		}
		foreach (GameSummaryContainer summary in new[] { GameSummaryContainer.GetInstance(), GameSummaryIo.LoadGameSummaryLocal(), GameSummaryIo.GetGameSummaryFromCloud() })
		{
			Assert.Equal(3, summary.GameSummaryData.HighestLevelUnlocked);
			Assert.Equal(40, summary.GameSummaryData.TotalCoinsCollected);
		}
	}

	[Fact]
	public void StartMergesAndResolvesAnotherDevicesCopy()
	{
		LevelResultIo.SaveLevelResultsLocal(Results(Result(1, true, false, false)));
		GameSummaryIo.SaveGameSummaryLocal(Summary(2, 5));
		Cloud.SaveToCloud(0, Results(Result(1, false, true, false)).GetBytes());
		Cloud.SaveToCloud(1, Summary(1, 50).GetBytes());
		// A copy from another device conflicts with the cloud copy; start-up must fold all three
		// in and clear the conflict.
		Cloud.PlantOtherDeviceCopy(0, Results(Result(1, false, false, true), Result(6, true, false, false)).GetBytes());
		Cloud.PlantOtherDeviceCopy(1, Summary(7, 20, 4, 3).GetBytes());

		Assert.Equal(1f, StartGame().sliderValue);

		Assert.Null(Cloud.GetConflictedKeyLoadedData(0));
		Assert.Null(Cloud.GetConflictedKeyLoadedData(1));
		// Level 1 joins [T,F,F], [F,T,F] and [F,F,T] into all passed, and level 6 comes only from
		// the other device.
		foreach (LevelResultsContainer results in new[] { LevelResultsContainer.GetInstance(), LevelResultIo.LoadLevelResultsLocal(), LevelResultIo.GetLevelResultsFromCloud() })
		{
			Assert.Equal(new[] { true, true, true }, Passed(results, 1));
			Assert.Equal(new[] { true, false, false }, Passed(results, 6));
		}
		// Highest is max(2, 1, 7) = 7 and coins max(5, 50, 20) = 50, and the retry pair (4, 3)
		// comes from the only copy with retries.
		foreach (GameSummaryContainer summary in new[] { GameSummaryContainer.GetInstance(), GameSummaryIo.LoadGameSummaryLocal(), GameSummaryIo.GetGameSummaryFromCloud() })
		{
			Assert.Equal(7, summary.GameSummaryData.HighestLevelUnlocked);
			Assert.Equal(50, summary.GameSummaryData.TotalCoinsCollected);
			Assert.Equal(4, summary.GameSummaryData.LevelRetried);
			Assert.Equal(3, summary.GameSummaryData.TimesLevelRetried);
		}
	}

	[Fact]
	public void StartOfflineLoadsLocalAndLeavesTheCloudAlone()
	{
		// Local-only mode reads the local files, writes nothing to the cloud and leaves the
		// planted conflict unresolved.
		Scenes.LocalOnly = true;
		LevelResultIo.SaveLevelResultsLocal(Results(Result(3, false, true, false)));
		GameSummaryIo.SaveGameSummaryLocal(Summary(4, 0));
		Cloud.PlantOtherDeviceCopy(0, Results(Result(3, true, true, true)).GetBytes());
		// Without this the containers would keep values cached by earlier calls instead of reading
		// the files.
		Forget(typeof(LevelResultsContainer), "Instance");
		Forget(typeof(GameSummaryContainer), "Instance");

		Assert.Equal(1f, StartGame().sliderValue);

		Assert.Null(Cloud.GetKeyLoadedData(0));
		Assert.Null(Cloud.GetKeyLoadedData(1));
		Assert.NotNull(Cloud.GetConflictedKeyLoadedData(0));
		Assert.Equal(new[] { false, true, false }, Passed(LevelResultsContainer.GetInstance(), 3));
		Assert.Equal(4, GameSummaryContainer.GetInstance().GameSummaryData.HighestLevelUnlocked);
	}

	[Fact]
	public void LevelResultsSavedAndLoadedLocallyAndInTheCloud()
	{
		// Level 2 joins [T,F,F] and [F,F,T] into [T,F,T], and level 4 comes from the second
		// container only; both local and cloud copies get the result.
		LevelResultIo.MergeAndSaveLevelResults(Results(Result(2, true, false, false)), Results(Result(2, false, false, true), Result(4, false, true, false)));
		LevelResultsContainer.RefreshInstance();

		foreach (LevelResultsContainer results in new[] { LevelResultsContainer.GetInstance(), LevelResultIo.GetLevelResultsFromCloud() })
		{
			Assert.Equal(new[] { true, false, true }, Passed(results, 2));
			Assert.Equal(new[] { false, true, false }, Passed(results, 4));
		}

		// Asking for unknown level 9 yields all goals unpassed, and the entry is still there after
		// another refresh, with level 2 unchanged.
		Assert.Equal(new[] { false, false, false }, System.Array.ConvertAll(LevelResultsContainer.GetInstance().GetLevelResult(9).GoalResults, g => g.Passed));
		LevelResultsContainer.RefreshInstance();
		Assert.True(LevelResultsContainer.GetInstance().LevelResults.ContainsKey(9));
		Assert.Equal(new[] { true, false, true }, Passed(LevelResultsContainer.GetInstance(), 2));
	}

	[Fact]
	public void GameSummarySurvivesARestartAndGoesToTheCloud()
	{
		// Highest is max(5, 2) = 5 and coins max(30, 70) = 70, and the retry pair (3, 2) comes
		// from the second summary, which has more retries.
		GameSummaryIo.MergeAndSaveGameSummary(Summary(5, 30), Summary(2, 70, 3, 2));
		Assert.True(File.Exists(Path.Combine(DataPath, "1.bin")));
		GameSummaryContainer.RefreshInstance();

		foreach (GameSummaryContainer summary in new[] { GameSummaryContainer.GetInstance(), GameSummaryIo.GetGameSummaryFromCloud() })
		{
			Assert.Equal(5, summary.GameSummaryData.HighestLevelUnlocked);
			Assert.Equal(70, summary.GameSummaryData.TotalCoinsCollected);
			Assert.Equal(3, summary.GameSummaryData.LevelRetried);
			Assert.Equal(2, summary.GameSummaryData.TimesLevelRetried);
		}
	}

	[Fact]
	public void DamagedSavesLoadAsNewAndAreKept()
	{
		// Unreadable files and a three-byte cloud blob load as new data: no level results and a
		// highest unlocked level of 1.
		File.WriteAllText(Path.Combine(DataPath, "0.bin"), "not a save");
		File.WriteAllText(Path.Combine(DataPath, "1.bin"), "not a save");
		Cloud.SaveToCloud(0, new byte[] { 1, 2, 3 });
		Cloud.SaveToCloud(1, new byte[] { 1, 2, 3 });

		Assert.Empty(LevelResultIo.LoadLevelResultsLocal().LevelResults);
		Assert.Equal(1, GameSummaryIo.LoadGameSummaryLocal().GameSummaryData.HighestLevelUnlocked);
		Assert.Empty(LevelResultIo.GetLevelResultsFromCloud().LevelResults);
		Assert.Equal(1, GameSummaryIo.GetGameSummaryFromCloud().GameSummaryData.HighestLevelUnlocked);
		// The damaged files are left as they were and are not overwritten by loading.
		Assert.Equal("not a save", File.ReadAllText(Path.Combine(DataPath, "0.bin")));
		Assert.Equal("not a save", File.ReadAllText(Path.Combine(DataPath, "1.bin")));
	}

	[Fact]
	public void PreferencesAndXmlDataAreKeptInMemoryUntilFlush()
	{
		string file = Path.Combine(DataPath, "prefs.bin");
		File.Delete(file);
		// These writes stay in memory; the file only appears after WritePlayerPrefs.
		PlayerPrefsFast.SetInt("SaveTests.Int", 42);
		PlayerPrefsFast.SetBool("SaveTests.Bool", true);
		PlayerPrefsFast.SetString("SaveTests.String", "text");
		UserDataIo.SaveData("SaveTests.Data", Summary(6, 12).GameSummaryData);

		Assert.False(File.Exists(file));
		// Missing keys return the given default, and GetData returns null.
		Assert.Equal(7, PlayerPrefsFast.GetInt("SaveTests.Missing", 7));
		Assert.True(PlayerPrefsFast.GetBool("SaveTests.Missing", true));
		Assert.Equal("", PlayerPrefsFast.GetString("SaveTests.Missing"));
		Assert.Null(UserDataIo.GetData<GameSummaryData>("SaveTests.Missing"));

		UserDataIo.WritePlayerPrefs();
		Assert.True(File.Exists(file));
		// A restart: the preferences are read again from the file on first use.
		Forget(typeof(PlayerPrefsFast), "prefs");

		// All three preference types and the XML data come back from the file after the forced
		// reload.
		Assert.Equal(42, PlayerPrefsFast.GetInt("SaveTests.Int", 0));
		Assert.True(PlayerPrefsFast.GetBool("SaveTests.Bool", false));
		Assert.Equal("text", PlayerPrefsFast.GetString("SaveTests.String"));
		GameSummaryData data = UserDataIo.GetData<GameSummaryData>("SaveTests.Data");
		Assert.Equal(6, data.HighestLevelUnlocked);
		Assert.Equal(12, data.TotalCoinsCollected);
	}

	[Fact]
	public void LevelSelectButtonsShowLocksMarksAndRefresh()
	{
		// Level 1 is fully passed, level 2 only has goal two, and levels up to 3 are unlocked.
		LevelResultIo.SaveLevelResultsLocal(Results(Result(1, true, true, true), Result(2, false, true, false)));
		GameSummaryIo.SaveGameSummaryLocal(Summary(3, 0));
		LevelResultsContainer.RefreshInstance();
		GameSummaryContainer.RefreshInstance();
		Application.LoadLevel(Scenes.LevelSelect);
		// LevelButtons is indexed by level number.
		LevelSelectDecorator one = Scenes.LevelButtons[1];
		LevelSelectDecorator two = Scenes.LevelButtons[2];
		LevelSelectDecorator four = Scenes.LevelButtons[4];

		Assert.True(one.CompletedTexture.activeSelf);
		Assert.False(one.IncompleteTexture.activeSelf);
		Assert.False(one.LockTexture.activeSelf);
		Assert.Equal("1", one.LevelText.GetComponent<UILabel>().text);
		Assert.False(two.CompletedTexture.activeSelf);
		Assert.Equal(new[] { false, true, false }, new[] { two.GoalOneCompleted.activeSelf, two.GoalTwoCompleted.activeSelf, two.GoalThreeCompleted.activeSelf });
		Assert.Equal(new[] { true, false, true }, new[] { two.GoalOneIncomplete.activeSelf, two.GoalTwoIncomplete.activeSelf, two.GoalThreeIncomplete.activeSelf });
		// Level 3, the highest unlocked, is clickable and unlocked, while level 4 is locked, hides
		// its number and has its collider off.
		Assert.True(Scenes.LevelButtons[3].collider.enabled);
		Assert.False(Scenes.LevelButtons[3].LockTexture.activeSelf);
		Assert.True(four.LockTexture.activeSelf);
		Assert.False(four.LevelText.activeSelf);
		Assert.False(four.collider.enabled);

		// The refresh alone updates the buttons already on screen; level 1 loses its mark because
		// the new file only has level 2.
		LevelResultIo.SaveLevelResultsLocal(Results(Result(2, true, true, true)));
		LevelResultsContainer.RefreshInstance();
		Assert.True(two.CompletedTexture.activeSelf);
		Assert.True(two.GoalOneCompleted.activeSelf);
		Assert.False(one.CompletedTexture.activeSelf);

		// In a debug build a reload of the level select unlocks even the last level.
		Debug.isDebugBuild = true;
		Application.LoadLevel(Scenes.LevelSelect);
		Assert.False(Scenes.LevelButtons[Scenes.Levels].LockTexture.activeSelf);
		Assert.True(Scenes.LevelButtons[Scenes.Levels].collider.enabled);
	}

	[Fact]
	public void LevelPreviewShowsTheClickedLevelAndStartsIt()
	{
		LevelResultIo.SaveLevelResultsLocal(Results(Result(2, true, false, true)));
		GameSummaryIo.SaveGameSummaryLocal(Summary(2, 0));
		StartGame();
		LevelPreviewDecorator preview = Scenes.LevelPreview;

		Click(Scenes.LevelButtons[2].gameObject);
		Assert.Equal("Use 2 power-ups", preview.GoalOneDescription.GetComponent<UILabel>().text);
		Assert.Equal("Destroy 1 enemies", preview.GoalTwoDescription.GetComponent<UILabel>().text);
		Assert.Equal("Collect 120 coins", preview.GoalThreeDescription.GetComponent<UILabel>().text);
		Assert.Equal(new[] { true, false, true }, new[] { preview.GoalOneCompleted.activeSelf, preview.GoalTwoCompleted.activeSelf, preview.GoalThreeCompleted.activeSelf });
		Assert.Equal(new[] { false, true, false }, new[] { preview.GoalOneIncomplete.activeSelf, preview.GoalTwoIncomplete.activeSelf, preview.GoalThreeIncomplete.activeSelf });

		GameObject loadingScreen = preview.StartGameButton.GetComponent<LoadLevelOnButtonClick>().LevelLoadingScreen;
		// Set to 0.5 so the click can be seen resetting the bar to 0.
		loadingScreen.GetComponentInChildren<UISlider>().sliderValue = 0.5f;
		Time.timeScale = 0f;
		Click(preview.StartGameButton);
		Assert.True(loadingScreen.activeSelf);
		Assert.Equal(0f, loadingScreen.GetComponentInChildren<UISlider>().sliderValue);
		// At 0.2 s the level select is still loaded and by 0.3 s level 2 is.
		Engine.Run(0.2f);
		Assert.Equal(Scenes.LevelSelect, Application.loadedLevelName);
		Engine.Run(0.1f);
		Assert.Equal("Level0002", Application.loadedLevelName);
	}

	[Fact]
	public void LevelResultsMergeKeepsPassedGoalsAndCountsStarsPerStage()
	{
		// Merging joins the goal flags of each level and keeps levels found on only one side.
		LevelResultsContainer merged = LevelResultsContainer.MergeResults(
			Results(Result(1, true, false, false), Result(2, false, false, false)),
			Results(Result(1, false, true, false), Result(3, false, false, true)));
		Assert.Equal(new[] { true, true, false }, Passed(merged, 1));
		Assert.Equal(new[] { false, false, false }, Passed(merged, 2));
		Assert.Equal(new[] { false, false, true }, Passed(merged, 3));

		// The expected counts fit stages of five levels: stage 1 has level 5's 3 stars, stage 2
		// has 2 from level 6 plus 1 from level 10, stage 3 has level 11's 1 star, giving 7 in
		// total.
		LevelResultsContainer stars = Results(Result(5, true, true, true), Result(6, true, true, false), Result(10, false, false, true), Result(11, true, false, false));
		Assert.Equal(3, stars.GetStarsInStage(1));
		Assert.Equal(3, stars.GetStarsInStage(2));
		Assert.Equal(1, stars.GetStarsInStage(3));
		Assert.Equal(0, stars.GetStarsInStage(4));
		Assert.Equal(7, stars.GetTotalStars());
	}

	[Fact]
	public void GameSummaryMergeKeepsLargerFiguresAndTheRetryPairWithMoreRetries()
	{
		GameSummaryData a = new GameSummaryData { HighestLevelUnlocked = 5, TotalCoinsCollected = 10, TotalDamage = 3, TotalEnemiesDestroyed = 1, TotalBossesDestroyed = 2, TotalPowerUpsUsed = 4, TotalPowerUpsWasted = 0, LevelsGivenUp = 1, LevelRetried = 2, TimesLevelRetried = 1 };
		GameSummaryData b = new GameSummaryData { HighestLevelUnlocked = 3, TotalCoinsCollected = 20, TotalDamage = 1, TotalEnemiesDestroyed = 5, TotalBossesDestroyed = 0, TotalPowerUpsUsed = 1, TotalPowerUpsWasted = 2, LevelsGivenUp = 3, LevelRetried = 7, TimesLevelRetried = 4 };
		// Both argument orders must give the same result: each figure takes its larger value,
		// while the retry pair (7, 4) is taken together from b, which has more retries.
		foreach (bool swap in new[] { false, true })
		{
			GameSummaryData m = GameSummaryContainer.MergeResults(
				new GameSummaryContainer { GameSummaryData = swap ? b : a },
				new GameSummaryContainer { GameSummaryData = swap ? a : b }).GameSummaryData;
			Assert.Equal(new[] { 5, 20, 3, 5, 2, 4, 2, 3, 7, 4 }, new[] { m.HighestLevelUnlocked, m.TotalCoinsCollected, m.TotalDamage, m.TotalEnemiesDestroyed, m.TotalBossesDestroyed, m.TotalPowerUpsUsed, m.TotalPowerUpsWasted, m.LevelsGivenUp, m.LevelRetried, m.TimesLevelRetried });
		}
	}

	/// <summary>
	/// Only a level above the current highest of 3 raises it; an equal or lower level returns false
	/// and leaves 3.
	/// </summary>
	[Theory]
	[InlineData(4, true, 4)]
	[InlineData(3, false, 3)]
	[InlineData(2, false, 3)]
	public void UnlockLevelIsTrueOnlyWhenItRaisesTheHighest(int level, bool raised, int highest)
	{
		GameSummaryData data = new GameSummaryData { HighestLevelUnlocked = 3 };
		Assert.Equal(raised, data.UnlockLevel(level));
		Assert.Equal(highest, data.HighestLevelUnlocked);
	}

	[Fact]
	public void RetriesCountOneLevelInARowAndClearEndsTheRun()
	{
		GameSummaryData data = new GameSummaryData();
		// Repeating a level raises the count, a different level restarts it at 1, and ClearLevel
		// resets both values to 0.
		data.RetryLevel(2);
		data.RetryLevel(2);
		Assert.Equal((2, 2), (data.LevelRetried, data.TimesLevelRetried));
		data.RetryLevel(3);
		Assert.Equal((3, 1), (data.LevelRetried, data.TimesLevelRetried));
		data.ClearLevel();
		Assert.Equal((0, 0), (data.LevelRetried, data.TimesLevelRetried));
		data.RetryLevel(3);
		Assert.Equal((3, 1), (data.LevelRetried, data.TimesLevelRetried));
	}
}
