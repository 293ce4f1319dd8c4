/*
 * Plays Unity's part: gives the engine stand-in the build list, starts the first scene, steps the
 * frames and sends NGUI's clicks and presses as messages, as a player would. It goes through the
 * level select to level 1, taps to jump, plays to the finish line, prints what the HUD and the
 * results panel show, goes back to the level select and quits with the back key.
 */
using System;
using System.IO;
using UnityEngine;

/// <summary>
/// "Frame budget for each RunUntil wait on its own, not for the whole run; a wait that needs more
/// than 5000 steps ends the run with a TimeoutException."
/// </summary>
public static class Program
{
	private const int MaxFrames = 5000;

	public static void Main(string[] args)
	{
		// A fixed folder under the system temp directory, the same on every run, so the game's
		// saves land outside the working directory.
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "runner-example-saves");
		Engine.Echo = false;
		// The build list has to be registered before LoadLevel below names the start scene.
		Scenes.AddBuildList();

		Application.LoadLevel(Scenes.Start);
		RunUntil(() => Application.loadedLevelName == Scenes.LevelSelect);
		Say("Saves loaded from " + Application.persistentDataPath + "; now in " + Application.loadedLevelName);
		// Only the first five of the twenty level buttons are listed; LevelButtons is indexed by
		// level number, so index 1 is level 1.
		for (int level = 1; level <= 5; level++)
		{
			LevelSelectDecorator button = Scenes.LevelButtons[level];
			Say("  Level " + level + ": " + (button.LockTexture.activeSelf ? "locked" : "open, goals passed " + Passed(button)));
		}

		// The preview is read right after the click, with no frame stepped in between.
		Scenes.LevelButtons[1].gameObject.SendMessage("OnClick");
		Say("Preview of level " + Scenes.LevelPreview.Level + ":");
		Say("  " + Text(Scenes.LevelPreview.GoalOneDescription) + " / " + Text(Scenes.LevelPreview.GoalTwoDescription) + " / " + Text(Scenes.LevelPreview.GoalThreeDescription));
		Scenes.LevelPreview.StartGameButton.SendMessage("OnClick");
		// Scene names pad the level number to four digits, so level 1 loads as Level0001.
		RunUntil(() => Application.loadedLevelName == "Level0001");
		Say("Playing " + Application.loadedLevelName + "; music: " + SoundManager.Instance.GetComponent<AudioSource>().clip.name);

		MonsterRunner runner = Scenes.Player.GetComponent<MonsterRunner>();
		RunUntil(() => runner.CurrentState == MonsterRunner.MonsterCharacterState.Running);
		Say("Countdown over at " + Time.time.ToString("F2") + " s, running");
		RunUntil(() => runner.PowerUp != null);
		ShowHud("Picked up a power-up");
		// A press is sent as OnPress true and then false, both in the same frame here.
		Scenes.UsePowerUpButton.SendMessage("OnPress", true);
		Scenes.UsePowerUpButton.SendMessage("OnPress", false);
		ShowHud("Used it");
		RunUntil(() => runner.LivesLost > 0);
		ShowHud("Hit by an enemy");
		// The flying enemy stands at x = 130 and y = 4, so the tap goes out 5 units before it; the
		// press is held across one Step before it is released.
		RunUntil(() => runner.transform.position.x >= 125f);
		Scenes.TapArea.SendMessage("OnPress", true);
		Engine.Step();
		Scenes.TapArea.SendMessage("OnPress", false);
		RunUntil(() => runner.EnemiesDestroyed > 0);
		ShowHud("Jumped onto a flying enemy");
		RunUntil(() => runner.CurrentState == MonsterRunner.MonsterCharacterState.Spring);
		ShowHud("Launched by the springboard");
		RunUntil(() => Scenes.Hud.LevelResults.activeSelf);
		// Lets more frames run after the results panel appears, before the HUD is read.
		Engine.Run(2f);
		ShowHud("Reached the finish line");

		HUDManager hud = Scenes.Hud;
		Say("Results: level " + (hud.LevelPassed.activeSelf ? "passed" : "failed"));
		Say("  " + Text(hud.GoalOneDescription) + ": " + (hud.GoalOneCompleted.activeSelf ? "done" : "not done"));
		Say("  " + Text(hud.GoalTwoDescription) + ": " + (hud.GoalTwoCompleted.activeSelf ? "done" : "not done"));
		Say("  " + Text(hud.GoalThreeDescription) + ": " + (hud.GoalThreeCompleted.activeSelf ? "done" : "not done"));
		// ButtonNext is built hidden in the level's results panel, while the other two start
		// shown.
		foreach (string name in new[] { "ButtonNext", "ButtonGiveUp", "ButtonRestart" })
		{
			Say("  " + name + (hud.LevelResults.transform.FindChild(name).gameObject.activeSelf ? " shown" : " hidden"));
		}
		Say("  Rate prompt " + (hud.RateUs.activeSelf ? "shown" : "hidden"));
		// Echo is on only around this one click and is off again before the level select is
		// entered.
		Engine.Echo = true;
		hud.LevelResults.transform.FindChild("ButtonLeaderboards").gameObject.SendMessage("OnClick");
		Engine.Echo = false;

		hud.LevelResults.transform.FindChild("ButtonLevelSelect").gameObject.SendMessage("OnClick");
		RunUntil(() => Application.loadedLevelName == Scenes.LevelSelect);
		Say("Back in " + Application.loadedLevelName + "; level 2 is " + (Scenes.LevelButtons[2].LockTexture.activeSelf ? "locked" : "open"));
		Engine.PressKey(KeyCode.Escape);
		Engine.Step();
		Say(Engine.QuitRequested ? "Quit with the back key" : "Still running");
		// Any recorded exceptions set the exit code to 1, but only after the full run has printed.
		if (Engine.Exceptions.Count > 0)
		{
			Say(Engine.Exceptions.Count + " script errors; the first: " + Engine.Exceptions[0]);
			Environment.ExitCode = 1;
		}
	}

	/// <summary>
	/// Checks the condition before each step and steps at most MaxFrames frames; the check after
	/// the loop tells a met condition from a spent budget. A condition that is already true costs
	/// no frame, and one that turns true after the 10th step returns with 10 frames run.
	/// </summary>
	private static void RunUntil(Func<bool> condition)
	{
		for (int frame = 0; frame < MaxFrames && !condition(); frame++)
		{
			Engine.Step();
		}
		if (!condition())
		{
			throw new TimeoutException("The game did not get there in " + MaxFrames + " frames");
		}
	}

	private static void ShowHud(string what)
	{
		HUDManager hud = Scenes.Hud;
		// Counts the active heart objects, so a hidden heart counts as lost.
		int hearts = Array.FindAll(hud.Hearts, heart => heart.activeSelf).Length;
		string powerUp = hud.PowerUpIcon.gameObject.activeSelf ? hud.PowerUpIcon.spriteName : "none";
		Say(what + " at x = " + Scenes.Player.transform.position.x.ToString("F0") + ": coins " + hud.CoinCount.text
			+ ", time " + hud.PlayTimeCount.text + ", hearts " + hearts + ", power-up " + powerUp);
	}

	private static string Passed(LevelSelectDecorator button)
	{
		// Gives one point per active completed mark, so two marks give "2/3".
		int passed = (button.GoalOneCompleted.activeSelf ? 1 : 0) + (button.GoalTwoCompleted.activeSelf ? 1 : 0) + (button.GoalThreeCompleted.activeSelf ? 1 : 0);
		return passed + "/3";
	}

	private static string Text(GameObject label)
	{
		return label.GetComponent<UILabel>().text;
	}

	private static void Say(string line)
	{
		Console.WriteLine(line);
	}
}
