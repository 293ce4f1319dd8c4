/*
 * Plays levels through the engine stub and checks the game's rules from the outside. Frames
 * advance with Engine.Step and Engine.Run, input arrives as OnPress, OnClick and swipe messages,
 * and triggers, coins and power-ups are placed with the Scenes helpers a few units ahead of the
 * player, usually at y = 1. Each test then reads runner fields, HUD objects, the music and effect
 * sources, the saved result and summary files, and the analytics hits. Teleport moves the player
 * straight to a spot in level 1, so a test can use what the level has there or put its own items
 * ahead.
 */
using System;
using Briveno;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;
using State = MonsterRunner.MonsterCharacterState;

/// <summary>
/// Playing a level, from its music and countdown to the finish line and the restart,
/// and the runner's and the HUD's rules they rest on.
/// </summary>
public class LevelPlayTests : GameTest
{
	/// <summary>
	/// The size of a one-unit trigger box.
	/// </summary>
	private static readonly Vector3 One = new Vector3(1f, 1f, 1f);

	/// <summary>
	/// Read afresh on each use; Y is 0 when the runner stands on the floor.
	/// </summary>
	private static float X => Scenes.Player.transform.position.x;
	private static float Y => Scenes.Player.transform.position.y;
	private static HUDManager Hud => Scenes.Hud;
	private static AudioSource Music => SoundManager.Instance.GetComponent<AudioSource>();
	private static System.Collections.Generic.List<string> Hits => GoogleAnalyticsManager.Instance().Hits;

	/// <summary>
	/// The cast also passes a null result through when no active object has the type.
	/// </summary>
	private static T Find<T>() where T : Object
	{
		return (T)Object.FindObjectOfType(typeof(T));
	}

	// The first effect source; a clip of no length leaves it free for the next effect.
	private static AudioSource Fx()
	{
		return SoundManager.Instance.transform.FindChild("SoundFx").GetComponent<AudioSource>();
	}

	/// <summary>
	/// Also zeroes y and z, so the runner lands on the floor.
	/// </summary>
	private static void Teleport(float x)
	{
		Scenes.Player.transform.position = new Vector3(x, 0f, 0f);
	}

	/// <summary>
	/// The press is held across one frame before it is released.
	/// </summary>
	private static void Tap()
	{
		Scenes.TapArea.SendMessage("OnPress", true);
		Engine.Step();
		Scenes.TapArea.SendMessage("OnPress", false);
	}

	/// <summary>
	/// No frame passes between press and release; the tests read the effect right after, so the
	/// power-up is used within these messages.
	/// </summary>
	private static void UsePowerUp()
	{
		Scenes.UsePowerUpButton.SendMessage("OnPress", true);
		Scenes.UsePowerUpButton.SendMessage("OnPress", false);
	}

	/// <summary>
	/// The effect is a prefab named after the power-up plus "Effect", so a used shield shows up
	/// under the player as a "ShieldEffect(Clone)" child.
	/// </summary>
	private static T PowerUp<T>(string name, float x, float seconds) where T : PowerUpBase, new()
	{
		T powerUp = Scenes.Trigger<T>(name, new Vector3(x, 1f, 0f), One);
		powerUp.IconSpriteName = name;
		powerUp.DurationSeconds = seconds;
		powerUp.ContinuousEffect = Engine.NewPrefab(name + "Effect");
		return powerUp;
	}

	/// <summary>
	/// The trigger box is centred on the effect, and boxes overlap when twice the gap on each axis
	/// is below the sum of their sizes. A coin 1 unit wide is therefore caught by a field of size
	/// 30 while it is within 15.5 units on each axis.
	/// </summary>
	private static GameObject Field(PowerUpBase powerUp, float size)
	{
		powerUp.ContinuousEffect.AddComponent<Rigidbody>();
		Collider field = powerUp.ContinuousEffect.AddComponent<Collider>();
		field.isTrigger = true;
		field.size = new Vector3(size, size, size);
		return powerUp.ContinuousEffect;
	}

	/// <summary>
	/// The extra step lets the goals dialog appear before it is checked; the start button is
	/// clicked only when the dialog is showing.
	/// </summary>
	private static MonsterRunner Play(int level)
	{
		LoadLevel(level);
		Engine.Step();
		if (Hud.LevelGoals.activeSelf)
		{
			Click(Scenes.StartButton);
		}
		RunUntil(() => Runner.CurrentState == State.Running);
		return Runner;
	}

	/// <summary>
	/// The level music loops. An effect goes to the first effect source, and the options button
	/// plays a click. Opening options pauses the music and any effect that is still playing, and
	/// the dialog's sound button resumes both. Clips here are given a length of 1 s, so they are
	/// still playing when they are checked.
	/// </summary>
	[Fact]
	public void MusicAndEffectsPlayAndPauseWithTheOptionDialog()
	{
		LoadLevel(1);
		Assert.Same(Scenes.LevelMusic, Music.clip);
		Assert.True(Music.loop && Music.isPlaying);
		Scenes.Add<SoundFxOnStart>(null, "Intro").SoundFx = Scenes.Clip("Intro");
		Engine.Step();
		Assert.Equal("Intro", Fx().clip.name);
		Click(Scenes.OptionsButton);
		Assert.Equal("Click", Fx().clip.name);
		Assert.False(Music.isPlaying);
		Click(Child(Hud.gameObject, "ButtonSound"));
		Assert.True(Music.isPlaying);
		Engine.Step();
		Click(Child(Hud.OptionMenu, "ButtonResume"));

		Scenes.Trigger<SoundFxOnTrigger>("Bell", Scenes.Player.transform.position, One).SoundFx = new AudioClip { name = "Bell", length = 1f };
		Engine.Step();
		AudioSource bell = Fx();
		Assert.Equal("Bell", bell.clip.name);
		Click(Scenes.OptionsButton);
		Assert.False(bell.isPlaying || Music.isPlaying);
		Click(Child(Hud.gameObject, "ButtonSound"));
		Assert.True(bell.isPlaying && Music.isPlaying);

		Click(Child(Hud.OptionMenu, "ButtonResume"));
		RunUntil(() => Runner.CurrentState == State.Running);
		Runner.JumpSoundFx.length = 1f;
		Tap();
		Assert.True(Fx().clip == Runner.JumpSoundFx && Fx().isPlaying);
	}

	/// <summary>
	/// The countdown ends between 2.9 s and 3.1 s, and the play timer does not count before it. A
	/// run speed of 0 keeps the runner still, so 65 s show as "01:05". Level 2, loaded after
	/// another level, opens with the goals dialog and keeps the runner idle until Start is clicked.
	/// </summary>
	[Fact]
	public void ALevelRunsAfterItsCountdownAndShowsGoalsAfterAnotherLevel()
	{
		LoadLevel(1);
		Assert.Null(GameObject.FindWithTag("LevelLoadScreen"));
		Assert.False(Hud.LevelGoals.activeSelf);
		Engine.Run(2.9f);
		Assert.Equal(State.Idle, Runner.CurrentState);
		Assert.Equal("00:00", Hud.PlayTimeCount.text);
		Engine.Run(0.2f);
		Assert.Equal(State.Running, Runner.CurrentState);
		Runner.RunSpeed = 0f;
		Engine.Run(65f);
		Assert.Equal("01:05", Hud.PlayTimeCount.text);

		LoadLevel(2);
		Assert.True(Hud.LevelGoals.activeSelf);
		Engine.Run(4f);
		Assert.Equal(State.Idle, Runner.CurrentState);
		Click(Scenes.StartButton);
		Assert.False(Hud.LevelGoals.activeSelf);
		RunUntil(() => Runner.CurrentState == State.Running, 200);
	}

	/// <summary>
	/// A swipe up while running does nothing. A tap made while falling high up is ignored, so the
	/// runner stays on the floor. A tap made below 0.6 is kept, and the runner jumps again after it
	/// lands.
	/// </summary>
	[Fact]
	public void TapsJumpAreBufferedBeforeLandingOrIgnoredAndSwipesSlowTheJump()
	{
		MonsterRunner runner = StartRunning();
		Scenes.Player.SendMessage("OnSwipeUp");
		Engine.Step();
		Assert.Equal(State.Running, runner.CurrentState);
		Tap();
		Assert.Equal(State.Jumping, runner.CurrentState);
		RunUntil(() => runner.CurrentState == State.Falling, 100);
		Tap();
		RunUntil(() => runner.CurrentState == State.Running, 100);
		Engine.Run(0.3f);
		Assert.Equal(0f, Y);

		Tap();
		RunUntil(() => runner.CurrentState == State.Falling && Y < 0.6f, 100);
		Tap();
		RunUntil(() => Y > 1f, 30);

		RunUntil(() => runner.CurrentState == State.Running, 100);
		// After the runner passes this trigger, taps no longer jump.
		Scenes.Trigger<SetScreenTapEnable>("TapsOff", new Vector3(X + 2f, 1f, 0f), One).EnabledOnTriggerEnter = false;
		Engine.Run(0.3f);
		Tap();
		Engine.Run(0.3f);
		Assert.Equal(0f, Y);

		// Clicking the goals dialog's Start leaves the runner jumping on the next step. A swipe up
		// in the air then slows it: each fixed step covers RunSpeed × FixedStep / SlowDownDivider.
		// A swipe down drops it into falling.
		Hud.LevelGoals.SetActive(true);
		Engine.Step();
		Click(Scenes.StartButton);
		Assert.False(Hud.LevelGoals.activeSelf);
		Engine.Step();
		Assert.Equal(State.Jumping, runner.CurrentState);
		Scenes.Player.SendMessage("OnSwipeUp");
		Engine.Step();
		Assert.Equal(State.SlowedInAir, runner.CurrentState);
		float x = X;
		Engine.Step();
		Assert.Equal(runner.RunSpeed * Engine.FixedStep / runner.SlowDownDivider, X - x, 3);
		Scenes.Player.SendMessage("OnSwipeDown");
		Engine.Step();
		Assert.Equal(State.Falling, runner.CurrentState);
	}

	/// <summary>
	/// The runner starts with 2 lives, and the heart raises that to 3. With two boosts active, one
	/// coin adds 2, so the count goes from 1 to 3. Speed rises from 20 by 12 per boost to 44, and
	/// zoom rises one step per boost to 1.5. When both boosts end, speed and zoom return to 20 and
	/// 1, and a coin adds 1 again.
	/// </summary>
	[Fact]
	public void CoinsAndHeartsCountAndTwoBoostsDoubleTheCoinsUntilBothEnd()
	{
		MonsterRunner runner = StartRunning();
		Teleport(92f);
		LifeCollected heart = Scenes.Trigger<LifeCollected>("Heart", new Vector3(95f, 1f, 0f), One);
		CoinCollected coin = Scenes.Coin(new Vector3(97f, 1f, 0f));
		RunUntil(() => !coin.gameObject.activeSelf, 50);
		Assert.False(heart.gameObject.activeSelf);
		Assert.Equal(3, runner.Life);
		Assert.Equal("1", Hud.CoinCount.text);

		for (int i = 0; i < 2; i++)
		{
			Scenes.Trigger<AutoPowerUpSpeed>("Boost", new Vector3(X + 2f, 1f, 0f), One).DurationSeconds = 0.5f;
		}
		Scenes.Coin(new Vector3(X + 5f, 1f, 0f));
		RunUntil(() => runner.Coins == 3, 50);
		Assert.True(Hud.Coins2X.activeSelf);
		Assert.Equal("3", Hud.CoinCount.text);
		Assert.Equal(44f, runner.RunSpeed);
		Assert.Equal(1.5f, runner.ZoomCurrent);
		RunUntil(() => !Hud.Coins2X.activeSelf, 50);
		Assert.Equal(20f, runner.RunSpeed);
		Assert.Equal(1f, runner.ZoomCurrent);
		Scenes.Coin(new Vector3(X + 2f, 1f, 0f));
		Engine.Run(0.3f);
		Assert.Equal("4", Hud.CoinCount.text);
	}

	/// <summary>
	/// Picking up a second power-up while holding one wastes the first. Two presses use the shield
	/// only once. Under the shield an enemy is destroyed, and the runner's 2 lives stay at 2.
	/// </summary>
	[Fact]
	public void PowerUpsAreHeldWastedUsedQueuedAndUndoneWhenTheyExpire()
	{
		MonsterRunner runner = StartRunning();
		Teleport(92f);
		PowerUpJump held = PowerUp<PowerUpJump>("Jump", 95f, 1f);
		PowerUpShield shield = PowerUp<PowerUpShield>("Shield", 98f, 1f);
		RunUntil(() => runner.PowerUp == (IPowerUp)held, 50);
		Assert.True(Hud.PowerUpIcon.gameObject.activeSelf);
		RunUntil(() => runner.PowerUp == (IPowerUp)shield, 50);
		Assert.Equal(1, runner.PowerUpsWasted);

		UsePowerUp();
		UsePowerUp();
		Assert.Equal(1, runner.PowerUpsUsed);
		Assert.True(runner.IsInvinsible);
		GameObject effect = Scenes.Player.transform.FindChild("ShieldEffect(Clone)").gameObject;
		DamageDealer enemy = Scenes.Trigger<DamageDealer>("Enemy", new Vector3(X + 3f, 0.5f, 0f), One);
		PowerUpSpeed queued = PowerUp<PowerUpSpeed>("Speed", X + 5f, 1f);
		RunUntil(() => !enemy.gameObject.activeSelf, 20);
		Assert.Equal(2, runner.Life);
		Assert.Equal(1, runner.EnemiesDestroyed);
		// A power-up picked up while another is active waits: its icon shows at alpha 0.25 while
		// the shield stays current.
		RunUntil(() => Hud.PowerUpIcon.alpha == 0.25f, 40);
		Assert.Same(shield, runner.PowerUp);
		Assert.Equal("Speed", Hud.PowerUpIcon.spriteName);

		// When the shield expires, the queued speed power-up becomes current and the shield's
		// invincibility and effect end.
		RunUntil(() => runner.PowerUp == (IPowerUp)queued, 50);
		Assert.False(runner.IsInvinsible);
		Assert.False(effect.activeSelf);
		RunUntil(() => Hud.PowerUpIcon.alpha == 1f, 30);
		// The button hides its target and uses the held speed power-up, which adds 12 to speed and
		// one zoom step until it expires; after that the HUD icon hides.
		DeactivateAndUsePowerUp button = Scenes.Add<DeactivateAndUsePowerUp>(null, "UseButton");
		button.DeactivateTarget = Scenes.Node("Hint", null);
		Teleport(100f);
		Engine.Step();
		Click(button.gameObject);
		Assert.False(button.DeactivateTarget.activeSelf);
		Assert.Equal(32f, runner.RunSpeed);
		Assert.Equal(1.25f, runner.ZoomCurrent);
		RunUntil(() => runner.PowerUp == null, 60);
		Assert.Equal(20f, runner.RunSpeed);
		Assert.Equal(1f, runner.ZoomCurrent);
		Assert.False(Hud.PowerUpIcon.gameObject.activeSelf);
	}

	/// <summary>
	/// Without the power-up, a tap while falling gives no new upward velocity. With it, the same
	/// tap resets Falling to JumpVelocity, and the large jump effect and one zoom step are in use
	/// until the power-up expires.
	/// </summary>
	[Fact]
	public void TheJumpPowerUpAllowsADoubleJumpWhileItLasts()
	{
		MonsterRunner runner = StartRunning();
		Tap();
		RunUntil(() => runner.CurrentState == State.Falling && Y < 6f, 100);
		Tap();
		Assert.True(runner.Falling < 0f);
		RunUntil(() => runner.CurrentState == State.Running, 100);

		PowerUpJump jump = PowerUp<PowerUpJump>("Jump", X + 3f, 2f);
		RunUntil(() => runner.PowerUp == (IPowerUp)jump, 20);
		UsePowerUp();
		Assert.Equal(runner.JumpEffectLargeName, runner.JumpEffectInUse);
		Assert.Equal(1.25f, runner.ZoomCurrent);
		Tap();
		RunUntil(() => runner.CurrentState == State.Falling && Y < 6f, 100);
		Tap();
		Assert.Equal(runner.JumpVelocity, runner.Falling);
		RunUntil(() => runner.PowerUp == null, 100);
		Assert.False(runner.AllowDoubleJump);
		Assert.Equal(runner.JumpEffectName, runner.JumpEffectInUse);
		Assert.Equal(1f, runner.ZoomCurrent);
	}

	/// <summary>
	/// A coin 8 units up is out of the runner's reach, so only the field of size 30 and its pull of
	/// 50 can bring it in.
	/// </summary>
	[Fact]
	public void TheMagnetPullsCoinsToTheRunner()
	{
		MonsterRunner runner = StartRunning();
		Teleport(92f);
		PowerUpMagnet magnet = PowerUp<PowerUpMagnet>("Magnet", 95f, 2f);
		Field(magnet, 30f).AddComponent<MagnetCollider>().Speed = 50f;
		RunUntil(() => runner.PowerUp == (IPowerUp)magnet, 20);
		UsePowerUp();
		CoinCollected coin = Scenes.Coin(new Vector3(X + 6f, 8f, 0f));
		RunUntil(() => !coin.gameObject.activeSelf, 50);
		Assert.Equal(1, runner.Coins);
	}

	/// <summary>
	/// The storm leaves the player's hierarchy and moves on its own, 10 units in 0.5 s. A coin it
	/// touches is carried upward and is destroyed when the storm ends, so the coin compares equal
	/// to null.
	/// </summary>
	[Fact]
	public void TheWindStormCarriesWhatItTouchesAndDestroysItWhenItEnds()
	{
		MonsterRunner runner = StartRunning();
		Teleport(92f);
		PowerUpWindStorm storm = PowerUp<PowerUpWindStorm>("Storm", 95f, 1f);
		Field(storm, 10f).AddComponent<WindStormCollider>();
		RunUntil(() => runner.PowerUp == (IPowerUp)storm, 20);
		UsePowerUp();
		WindStormCollider wind = Find<WindStormCollider>();
		Assert.Null(wind.transform.parent);
		float start = wind.transform.position.x;
		CoinCollected coin = Scenes.Coin(new Vector3(X + 4f, 3f, 0f));
		Engine.Run(0.5f);
		Assert.Equal(start + 10f, wind.transform.position.x, 1);
		Assert.True(coin.transform.position.y > 10f);
		RunUntil(() => !wind.gameObject.activeSelf, 30);
		Assert.True(coin == null);
	}

	/// <summary>
	/// The level's enemy near x = 85 takes the second of two lives and hides that heart. During the
	/// 0.5 s fallback, X does not advance. A second hit with one life left kills the runner. The
	/// "Monster" model is removed between 0.45 s and 0.55 s after death, and the died menu opens
	/// between 2.45 s and 2.55 s.
	/// </summary>
	[Fact]
	public void AnEnemyFallsTheRunnerBackAndTheLastLifeLostShowsTheRestartDialog()
	{
		MonsterRunner runner = StartRunning();
		runner.FallbackDuration = 0.5f;
		runner.DeathEffect.AddComponent<SoundFxOnStart>().SoundFx = Scenes.Clip("Boom");
		Teleport(85f);
		RunUntil(() => runner.Life == 1, 30);
		Engine.Step();
		Assert.Equal(State.FallBack, runner.CurrentState);
		Assert.False(Hud.Hearts[1].activeSelf);
		float x = X;
		Engine.Run(0.4f);
		Assert.Equal(x, X);
		RunUntil(() => runner.CurrentState == State.Running, 10);

		Scenes.Trigger<DamageDealer>("Enemy", new Vector3(X + 3f, 0.5f, 0f), One);
		RunUntil(() => runner.CurrentState == State.Dead, 30);
		Assert.Same(runner.LevelFailedMusic, Music.clip);
		Engine.Run(0.45f);
		Assert.NotNull(Scenes.Player.transform.FindChild("Monster"));
		Engine.Run(0.1f);
		Assert.Null(Scenes.Player.transform.FindChild("Monster"));
		Assert.Equal("Boom", Fx().clip.name);
		Engine.Run(1.9f);
		Assert.False(Hud.DiedMenu.activeSelf);
		Engine.Run(0.1f);
		Assert.True(Hud.DiedMenu.activeSelf);
		Assert.Contains("event GamePlay/PlayerDied/Level0001 = 1", Hits);
	}

	/// <summary>
	/// A tap at x ≥ 125 lands the runner on the level's flying enemy. Bouncing destroys it, and its
	/// drops fly to the runner as 3 coins, leaving no ItemDrop behind.
	/// </summary>
	[Fact]
	public void BouncingOnAFlyingEnemyDestroysItAndItsDropsFlyToTheRunner()
	{
		MonsterRunner runner = StartRunning();
		GameObject flyer = Find<DamageDealerBouncedOn>().gameObject;
		Teleport(120f);
		RunUntil(() => X >= 125f, 30);
		Tap();
		RunUntil(() => runner.EnemiesDestroyed == 1, 50);
		Assert.False(flyer.activeSelf);
		RunUntil(() => runner.CurrentState == State.Bounce, 3);
		RunUntil(() => runner.Coins == 3, 100);
		Engine.Step();
		Assert.Null(Find<ItemDrop>());
	}

	/// <summary>
	/// The camera rests at z = -10. On the springboard, time slows to ZoomOverrideTimeScale and
	/// zoom rises one step. The camera then follows the runner 2 units above it, at z = -7, and
	/// returns to -10 once the runner is running again at zoom 1.
	/// </summary>
	[Fact]
	public void TheSpringboardLaunchesInSlowMotionAndTheCameraFollowsAndZooms()
	{
		MonsterRunner runner = StartRunning();
		Transform camera = Scenes.MainCamera.transform;
		Teleport(140f);
		Engine.Step();
		Assert.Equal(-10f, camera.position.z, 3);
		RunUntil(() => runner.CurrentState == State.Spring, 100);
		Assert.Equal(runner.ZoomOverrideTimeScale, Time.timeScale);
		Assert.Equal(1.25f, runner.ZoomCurrent);
		SpringBoard spring = Find<SpringBoard>();
		Assert.True(spring.transform.parent.GetComponentInChildren<Animation>().isPlaying);
		Engine.Step(10);
		Assert.Equal(X, camera.position.x, 3);
		Assert.Equal(Y + 2f, camera.position.y, 3);
		Assert.Equal(-7f, camera.position.z, 3);
		RunUntil(() => runner.CurrentState == State.Running, 300);
		Assert.Equal(1f, runner.ZoomCurrent);
		Assert.Equal(1f, Time.timeScale);
		RunUntil(() => camera.position.z == -10f, 60);
	}

	/// <summary>
	/// Saving the player stops the hand's scrolling and costs a life, taking 2 to 1. The runner
	/// moves down to RespawnZMovement in z and comes back running at the checkpoint (5, 0, 0). Once
	/// scrolling resumes, the hand starts at (5, 50, 0) and moves the same distance in x as the
	/// runner.
	/// </summary>
	[Fact]
	public void TheHandCarriesAFallenRunnerToItsCheckpointAndAFloorLiftsIt()
	{
		MonsterRunner runner = StartRunning();
		Engine.Run(0.5f);
		runner.SetCheckpoint(new Vector3(5f, 0f, 0f));
		ScrollWithRunner scroll = Scenes.Hand.GetComponent<ScrollWithRunner>();
		Scenes.Hand.GetComponent<HandOfGod>().SavePlayer(Scenes.Player);
		Assert.False(scroll.enabled);
		RunUntil(() => runner.CurrentState == State.FellOffCliff, 50);
		Assert.Equal(1, runner.Life);
		float nearest = 0f;
		RunUntil(() =>
		{
			nearest = Math.Min(nearest, Scenes.Player.transform.position.z);
			return runner.CurrentState == State.Running;
		}, 300);
		Assert.Equal(runner.RespawnZMovement, nearest);
		Assert.Equal(new Vector3(5f, 0f, 0f), Scenes.Player.transform.position);
		Engine.Step(2);
		Assert.True(Scenes.Player.GetComponent<CharacterController>().enabled);
		RunUntil(() => scroll.enabled, 300);
		Assert.Equal(new Vector3(5f, 50f, 0f), Scenes.Hand.transform.position);
		float x = X;
		Engine.Step(5);
		Assert.Equal(X - x + 5f, Scenes.Hand.transform.position.x, 3);

		// A floor trigger 4 units wide lifts the runner above y = 1.
		Scenes.Trigger<PreventFallThrough>("Floor", new Vector3(X + 3f, 0f, 0f), new Vector3(4f, 1f, 1f));
		RunUntil(() => Y > 1f, 20);
	}

	/// <summary>
	/// A pausing trigger stops time until an unpause button is clicked; by then the runner at speed
	/// 20 covers more than 5 units in 0.5 s. Resuming from the options dialog also ends the pause
	/// set by the pause button and restarts the music.
	/// </summary>
	[Fact]
	public void PauseButtonsTriggersAndTheOptionDialogStopAndResumeTheGame()
	{
		Application.LoadLevel("Level0001");
		Scenes.Node("Tutorial", null).tag = "Tutorial";
		Scenes.Trigger<PauseGameOnTriggerEnter>("Go", Vector3.zero, One).Pause = false;
		RunUntil(() => Runner.CurrentState == State.Running, 200);

		Scenes.Trigger<PauseGameOnTriggerEnter>("Stop", new Vector3(X + 3f, 1f, 0f), One);
		RunUntil(() => Time.timeScale == 0f, 20);
		float x = X;
		Engine.Run(1f);
		Assert.Equal(x, X);
		Click(Scenes.Add<UnpauseGameButtonOnClick>(null, "Resume").gameObject);
		Engine.Run(0.5f);
		Assert.True(X > x + 5f);

		Click(Scenes.PauseButton);
		Assert.Equal(0f, Time.timeScale);
		Click(Scenes.OptionsButton);
		Assert.True(Hud.OptionMenu.activeSelf);
		Assert.False(Music.isPlaying);
		Engine.Step();
		Click(Child(Hud.OptionMenu, "ButtonResume"));
		Assert.False(Hud.OptionMenu.activeSelf);
		Assert.Equal(1f, Time.timeScale);
		Assert.True(Music.isPlaying);
		x = X;
		Engine.Step(5);
		Assert.True(X > x);
	}

	/// <summary>
	/// The stored result passes only goal 3, and this run passes goals 1 and 2, so the saved result
	/// passes all three. The run also unlocks level 2 and adds its 150 coins. The results panel
	/// opens about 1 s after the finish. Next changes the level between 0.2 s and 0.26 s after the
	/// click.
	/// </summary>
	[Fact]
	public void APassedFinishSavesMergedResultsAndNextLoadsTheUnlockedLevel()
	{
		LevelResultsContainer.GetInstance().LevelResults[1] = new LevelResult(new GoalResult(1, 0, false), new GoalResult(1, 1, false), new GoalResult(1, 2, true));
		MonsterRunner runner = StartRunning();
		RunUntil(() => X >= 240f);
		runner.Coins = 150;
		RunUntil(() => runner.CurrentState == State.Finished, 100);
		float finished = Time.time;
		foreach (GoalResult goal in LevelResultIo.LoadLevelResultsLocal().GetLevelResult(1).GoalResults)
		{
			Assert.True(goal.Passed);
		}
		GameSummaryData summary = GameSummaryIo.LoadGameSummaryLocal().GameSummaryData;
		Assert.Equal(2, summary.HighestLevelUnlocked);
		Assert.Equal(150, summary.TotalCoinsCollected);
		Assert.Contains("event GamePlay/CollectedCoin/Level0001 = 150", Hits);

		RunUntil(() => Hud.LevelResults.activeSelf, 100);
		Assert.InRange(Time.time - finished, 0.98f, 1.04f);
		Assert.True(Hud.LevelPassed.activeSelf && !Hud.LevelFailed.activeSelf);
		Assert.True(Child(Hud.LevelResults, "ButtonNext").activeSelf);
		Assert.False(Child(Hud.LevelResults, "ButtonGiveUp").activeSelf);
		Assert.False(Child(Hud.LevelResults, "ButtonRestart").GetComponent<RestartLevelOnButtonClick>().SetRetryCount);
		Engine.Run(1f);
		Assert.True(Hud.GoalOneCompleted.activeSelf && Hud.GoalTwoCompleted.activeSelf);
		Assert.False(Hud.GoalThreeCompleted.activeSelf);

		Click(Child(Hud.LevelResults, "ButtonNext"));
		Assert.Contains("event GamePlay/PlayedNextLevel/Level0001 = 1", Hits);
		Engine.Run(0.2f);
		Assert.Equal("Level0001", Application.loadedLevelName);
		Engine.Run(0.06f);
		Assert.Equal("Level0002", Application.loadedLevelName);
	}

	/// <summary>
	/// Level 2 is finished without passing its first goal, so it saves no unlock and no coins.
	/// Restart shows the load screen and saves the retry count 10 + 1 = 11. It replaces the player
	/// between 0.2 s and 0.26 s after the click.
	/// </summary>
	[Fact]
	public void AFailedFinishOffersGiveUpAndRestartCountsARetry()
	{
		GameSummaryData summary = GameSummaryContainer.GetInstance().GameSummaryData;
		summary.LevelRetried = 2;
		summary.TimesLevelRetried = 10;
		MonsterRunner runner = Play(2);
		RunUntil(() => runner.CurrentState == State.Finished);
		Engine.Step();
		Assert.True(Hud.LevelFailed.activeSelf && !Hud.LevelPassed.activeSelf);
		Assert.True(Child(Hud.LevelResults, "ButtonGiveUp").activeSelf && !Child(Hud.LevelResults, "ButtonNext").activeSelf);
		Assert.Equal(1, summary.HighestLevelUnlocked);
		Assert.Equal(0, summary.TotalCoinsCollected);
		Assert.False(LevelResultIo.LoadLevelResultsLocal().GetLevelResult(2).GoalResults[0].Passed);

		GameObject player = Scenes.Player;
		Click(Child(Hud.LevelResults, "ButtonRestart"));
		Assert.True(GameObject.FindWithTag("LevelLoadScreen").activeSelf);
		Assert.Equal(11, GameSummaryIo.LoadGameSummaryLocal().GameSummaryData.TimesLevelRetried);
		Assert.Contains("event GamePlay/ReplayedLevel/Level0002 = 1", Hits);
		Engine.Run(0.2f);
		Assert.Same(player, Scenes.Player);
		Engine.Run(0.06f);
		Assert.NotSame(player, Scenes.Player);
		Assert.Equal("Level0002", Application.loadedLevelName);
	}

	/// <summary>
	/// While invincible, TakeDamage returns false and leaves Life at 2, but TakeDamage(true) still
	/// counts a boss. AddLife stops at 3 yet counts both collections. Falling at one life kills the
	/// runner, and later damage returns false with Life at 0.
	/// </summary>
	[Fact]
	public void HeartsFollowLifeUpToMaxAndTheLastLifeLostByFallingKills()
	{
		MonsterRunner runner = StartRunning();
		runner.IsInvinsible = true;
		Assert.False(runner.TakeDamage(false));
		Assert.False(runner.TakeDamage(true));
		Assert.Equal(2, runner.Life);
		Assert.Equal(1, runner.BossesDestroyed);
		runner.IsInvinsible = false;
		runner.AddLife();
		runner.AddLife();
		Assert.Equal(3, runner.Life);
		Assert.Equal(2, runner.LivesCollected);
		Assert.True(Hud.Hearts[2].activeSelf);
		Assert.True(runner.TakeDamage(false));
		Assert.False(Hud.Hearts[2].activeSelf);
		Assert.True(Hud.HeartsDamaged[2].activeSelf);
		runner.FallOffCliff();
		runner.FallOffCliff();
		Assert.False(Hud.Hearts[0].activeSelf || Hud.Hearts[1].activeSelf);
		Engine.Step();
		Assert.Equal(State.Dead, runner.CurrentState);
		Assert.False(runner.TakeDamage(false));
		runner.FallOffCliff();
		Engine.Step();
		Assert.Equal(State.Dead, runner.CurrentState);
		Assert.Equal(0, runner.Life);
	}

	/// <summary>
	/// Increases stop at the last step, 1.9, and decreases stop at 1. A decrease at 1 is not owed
	/// back, so one increase then gives 1.25.
	/// </summary>
	[Fact]
	public void ZoomStaysWithinItsStepsAndComesBackAfterAsManyDecreases()
	{
		MonsterRunner runner = StartRunning();
		for (int i = 0; i < runner.Zooms.Length + 2; i++)
		{
			runner.IncreaseZoom();
		}
		Assert.Equal(1.9f, runner.ZoomCurrent);
		for (int i = 0; i < runner.Zooms.Length + 2; i++)
		{
			runner.DecreaseZoom();
		}
		Assert.Equal(1f, runner.ZoomCurrent);
		runner.DecreaseZoom();
		runner.IncreaseZoom();
		Assert.Equal(1.25f, runner.ZoomCurrent);
	}
}
