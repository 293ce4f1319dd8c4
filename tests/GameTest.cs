using System;
using System.IO;
using Briveno;
using UnityEngine;
using Xunit;

// The game keeps static state (singletons, preferences, the scene), so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of the tests: a fresh engine with the example's build list, no saves and a new services
/// account; each test fails if a game script threw.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected static readonly string DataPath = Path.Combine(Path.GetTempPath(), "runner-tests-" + Environment.ProcessId);

	static GameTest()
	{
		Application.persistentDataPath = DataPath;
		Directory.CreateDirectory(DataPath);
		Engine.Echo = false;
	}

	protected GameTest()
	{
		Engine.Reset();
		GooglePlayGameServicesWrapper.Reset();
		GoogleAnalyticsManager.Instance().Hits.Clear();
		File.Delete(Path.Combine(DataPath, "0.bin"));
		File.Delete(Path.Combine(DataPath, "1.bin"));
		LevelResultsContainer.RefreshInstance();
		GameSummaryContainer.RefreshInstance();
		Debug.isDebugBuild = false;
		Scenes.LocalOnly = false;
		Scenes.AddBuildList();
	}

	public void Dispose()
	{
		Assert.Empty(Engine.Exceptions);
	}

	protected static MonsterRunner Runner
	{
		get { return Scenes.Player.GetComponent<MonsterRunner>(); }
	}

	/// <summary>
	/// Loads the level scene and runs its first frame.
	/// </summary>
	protected static void LoadLevel(int level)
	{
		Application.LoadLevel("Level" + level.ToString("D4"));
		Engine.Step();
	}

	/// <summary>
	/// Loads level 1 and runs until the countdown is over and the runner runs.
	/// </summary>
	protected static MonsterRunner StartRunning()
	{
		LoadLevel(1);
		RunUntil(() => Runner.CurrentState == MonsterRunner.MonsterCharacterState.Running);
		return Runner;
	}

	/// <summary>
	/// Plays level 1 to the finish line with the given coins and runs until the results show.
	/// </summary>
	protected static void RunToFinish(int coins)
	{
		LoadLevel(1);
		RunUntil(() => Runner.transform.position.x >= 240f);
		Runner.Coins = coins;
		RunUntil(() => Scenes.Hud.LevelResults.activeSelf);
		Engine.Step();
	}

	protected static GameObject Child(GameObject parent, string name)
	{
		return parent.transform.FindChild(name).gameObject;
	}

	protected static void Click(GameObject button)
	{
		button.SendMessage("OnClick");
	}

	protected static void RunUntil(Func<bool> condition, int maxFrames = 3000)
	{
		for (int frame = 0; frame < maxFrames && !condition(); frame++)
		{
			Engine.Step();
		}
		Assert.True(condition(), "the game did not get there in " + maxFrames + " frames");
	}
}
