/*
 * Unity's part of the game, which the engine stand-in cannot read from the editor: the build list
 * (0 the start scene, 1 to 20 the levels, then the level select) and the code that builds each
 * scene kind with the game's scripts, as the scenes and prefabs would. Every level has the same
 * layout. The last built level's main objects are kept in the fields below.
 */
using UnityEngine;

public static class Scenes
{
	public const string Start = "Start";
	public const string LevelSelect = "LevelSelect";
	public const int Levels = 20;
	/// <summary>
	/// The finish line trigger is centred on this x; the coin row before it ends at 230.
	/// </summary>
	public const float FinishLineX = 250f;

	/// <summary>
	/// The start scene's inspector flag: load the saves locally only.
	/// </summary>
	public static bool LocalOnly;

	/// <summary>
	/// These fields are overwritten each time a scene of their kind is built, so they point at the
	/// latest level or level select, not at any earlier one.
	/// </summary>
	public static GameObject Player;
	public static HUDManager Hud;
	public static GameObject TapArea;
	public static GameObject UsePowerUpButton;
	public static GameObject OptionsButton;
	public static GameObject PauseButton;
	public static GameObject StartButton;
	public static GameObject Hand;
	public static GameObject MainCamera;
	/// <summary>
	/// Sized Levels + 1 so that a level's number is its index; slot 0 stays null.
	/// </summary>
	public static LevelSelectDecorator[] LevelButtons;
	public static LevelPreviewDecorator LevelPreview;
	public static AudioClip LevelMusic;

	/// <summary>
	/// Registers scene names in build order: Start, then Level0001 to Level0020 from the D4 format
	/// (level 7 becomes Level0007), then LevelSelect last.
	/// </summary>
	public static void AddBuildList()
	{
		Engine.AddScene(Start, BuildStart);
		for (int level = 1; level <= Levels; level++)
		{
			Engine.AddScene("Level" + level.ToString("D4"), BuildLevel);
		}
		Engine.AddScene(LevelSelect, BuildLevelSelect);
	}

	/// <summary>
	/// Makes an object at the given world position; the parent, when not null, is set first, and
	/// the active flag is applied after both.
	/// </summary>
	public static GameObject Node(string name, GameObject parent, Vector3 position, bool active = true)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
		{
			go.transform.parent = parent.transform;
		}
		go.transform.position = position;
		go.SetActive(active);
		return go;
	}

	/// <summary>
	/// A child starts at its parent's position; a root object starts at the origin.
	/// </summary>
	public static GameObject Node(string name, GameObject parent, bool active = true)
	{
		return Node(name, parent, parent == null ? Vector3.zero : parent.transform.position, active);
	}

	/// <summary>
	/// Creates a new child object named name and returns the component added to it, not the object.
	/// </summary>
	public static T Add<T>(GameObject parent, string name, bool active = true) where T : Component, new()
	{
		return Node(name, parent, active).AddComponent<T>();
	}

	/// <summary>
	/// A trigger collider of the given size at the position, with the script on it.
	/// </summary>
	public static T Trigger<T>(string name, Vector3 position, Vector3 size) where T : Component, new()
	{
		// Trigger objects are always roots; a caller that wants one under another object reparents
		// it afterwards, as the spring does.
		GameObject go = Node(name, null, position);
		Collider collider = go.AddComponent<Collider>();
		collider.isTrigger = true;
		collider.size = size;
		return go.AddComponent<T>();
	}

	public static AudioClip Clip(string name)
	{
		return new AudioClip { name = name };
	}

	/// <summary>
	/// The loading screen is tagged LevelLoadScreen and holds a LoadingBar slider; it is switched
	/// to the requested state only after the slider is added.
	/// </summary>
	private static GameObject LoadingScreen(bool active)
	{
		GameObject screen = Node("LevelLoadScreen", null);
		screen.tag = "LevelLoadScreen";
		Add<UISlider>(screen, "LoadingBar");
		screen.SetActive(active);
		return screen;
	}

	private static void BuildStart()
	{
		GameObject sound = Node("SoundManager", null);
		sound.tag = "SoundManager";
		sound.AddComponent<SoundManager>();
		LoadingScreen(true);
		// The flag is copied when the start scene is built, so LocalOnly must be set before that
		// scene loads.
		Node("Start", null).AddComponent<InitializeGameData>().LocalOnly = LocalOnly;
	}

	/// <summary>
	/// Three goals with their completed and incomplete marks, as the level select's preview and the
	/// level's goal panel show them.
	/// </summary>
	private static LevelPreviewDecorator Preview(GameObject panel)
	{
		LevelPreviewDecorator preview = panel.AddComponent<LevelPreviewDecorator>();
		preview.GoalOneDescription = Add<UILabel>(panel, "GoalOneDescription").gameObject;
		preview.GoalTwoDescription = Add<UILabel>(panel, "GoalTwoDescription").gameObject;
		preview.GoalThreeDescription = Add<UILabel>(panel, "GoalThreeDescription").gameObject;
		preview.GoalOneCompleted = Node("GoalOneCompleted", panel);
		preview.GoalTwoCompleted = Node("GoalTwoCompleted", panel);
		preview.GoalThreeCompleted = Node("GoalThreeCompleted", panel);
		preview.GoalOneIncomplete = Node("GoalOneIncomplete", panel);
		preview.GoalTwoIncomplete = Node("GoalTwoIncomplete", panel);
		preview.GoalThreeIncomplete = Node("GoalThreeIncomplete", panel);
		// The start button gets no click script here; each caller adds its own.
		preview.StartGameButton = Node("ButtonStart", panel);
		return preview;
	}

	private static void BuildLevelSelect()
	{
		// Here the loading screen starts hidden and is handed to the start button's
		// LoadLevelOnButtonClick.
		GameObject screen = LoadingScreen(false);
		Node("BackButton", null).AddComponent<ExitApplicationOnBackButton>();
		Node("ButtonLeaderboards", null).AddComponent<ShowAllLeaderboardsOnClick>();
		LevelPreviewDecorator preview = Preview(Node("LevelPreview", null));
		LevelPreview = preview;
		// A new array is made on each build, so references from an earlier level select are
		// dropped.
		LevelButtons = new LevelSelectDecorator[Levels + 1];
		preview.StartGameButton.AddComponent<LoadLevelOnButtonClick>().LevelLoadingScreen = screen;
		preview.StartGameButton.AddComponent<SoundFxOnClick>().SoundFx = Clip("Click");
		for (int level = 1; level <= Levels; level++)
		{
			// Buttons are named without padding, unlike the scenes: level 3's button is Level3
			// while its scene is Level0003. Each button sits at an x equal to its level and gets a
			// plain, non-trigger collider.
			GameObject button = Node("Level" + level, null, new Vector3(level, 0f, 0f));
			button.AddComponent<Collider>();
			LevelSelectDecorator decorator = button.AddComponent<LevelSelectDecorator>();
			decorator.Level = level;
			LevelButtons[level] = decorator;
			decorator.CompletedTexture = Node("Completed", button);
			decorator.IncompleteTexture = Node("Incomplete", button);
			decorator.LockTexture = Node("Lock", button);
			decorator.LevelText = Add<UILabel>(button, "LevelText").gameObject;
			decorator.GoalOneCompleted = Node("GoalOneCompleted", button);
			decorator.GoalTwoCompleted = Node("GoalTwoCompleted", button);
			decorator.GoalThreeCompleted = Node("GoalThreeCompleted", button);
			decorator.GoalOneIncomplete = Node("GoalOneIncomplete", button);
			decorator.GoalTwoIncomplete = Node("GoalTwoIncomplete", button);
			decorator.GoalThreeIncomplete = Node("GoalThreeIncomplete", button);
		}
	}

	private static GameObject Prefab(string name)
	{
		return Engine.NewPrefab(name);
	}

	/// <summary>
	/// Returns the object rather than the component, so callers that set fields fetch the component
	/// back with GetComponent.
	/// </summary>
	private static GameObject Button<T>(GameObject parent, string name) where T : Component, new()
	{
		GameObject button = Node(name, parent);
		button.AddComponent<T>();
		return button;
	}

	private static void BuildLevel()
	{
		GameObject screen = LoadingScreen(true);

		GameObject pool = Node("ObjectPoolManager", null);
		pool.tag = "ObjectPoolManager";
		GameObject heartEffect = Prefab("HeartEffect");
		heartEffect.AddComponent<HTSpriteSheet>();
		// The pool holds five effect prefabs; only the heart effect gets a sprite sheet component.
		pool.AddComponent<ObjectPoolManager>().Prefabs = new[]
		{
			Prefab("JumpEffect"), Prefab("JumpEffectLarge"), Prefab("CoinEffect"), heartEffect, Prefab("EnemyDestroyedEffect")
		};
		// Component.tag sets the tag of the object the component sits on.
		Node("Countdown", null).AddComponent<CountdownToStart>().tag = "Countdown";

		GameObject model = Prefab("MonsterModel");
		model.AddComponent<Animation>();
		Player = Node("Runner", null, Vector3.zero);
		Player.tag = "Player";
		// The runner starts at the origin with a 1 by 2 by 1 controller.
		Player.AddComponent<CharacterController>().size = new Vector3(1f, 2f, 1f);
		MonsterRunner runner = Player.AddComponent<MonsterRunner>();
		// Both model slots hold the same prefab.
		runner.PlayerModels = new[] { model, model };
		runner.DeathEffect = Prefab("DeathEffect");
		runner.JumpSoundFx = Clip("Jump");
		runner.LevelSucceededMusic = Clip("LevelSucceeded");
		runner.LevelFailedMusic = Clip("LevelFailed");

		// The HUD is built after the runner and before the level settings, which keeps the order
		// the comment below relies on.
		BuildHud(screen);

		// Built after the runner, so it starts after it, as the project's script execution order
		// has it: the runner's Start unpauses, then the goal panel may pause again.
		LevelMusic = Clip("LevelMusic");
		Node("LevelSettings", null).AddComponent<InitializeLevelSettings>().BackgroundMusic = LevelMusic;

		// The camera starts 2 units up and 10 back from the origin and follows the runner.
		MainCamera = Node("Camera", null, new Vector3(0f, 2f, -10f));
		MainCamera.tag = "MainCamera";
		MainCamera.AddComponent<Camera>();
		MainCamera.AddComponent<CameraFollowRunner>().Target = Player;

		// The hand starts 30 units up with its trigger collider disabled, and it scrolls with the
		// runner.
		Hand = Node("HandOfGod", null, new Vector3(0f, 30f, 0f));
		Collider handCollider = Hand.AddComponent<Collider>();
		handCollider.isTrigger = true;
		handCollider.enabled = false;
		Hand.AddComponent<HandOfGod>();
		Hand.AddComponent<ScrollWithRunner>();
		Add<Animation>(Hand, "Hand");

		// x runs 15, 17, ... 45, giving 16 coins; the later row from 180 to 230 gives 26, so the
		// level holds 42 placed coins.
		for (float x = 15f; x <= 45f; x += 2f)
		{
			Coin(new Vector3(x, 1f, 0f));
		}
		// Pickups and hazards in order along x: the heart at 50, the speed power-up at 60 lasting
		// 4 seconds, and the ground enemy at 90.
		Trigger<LifeCollected>("Heart", new Vector3(50f, 1f, 0f), new Vector3(1f, 1f, 1f)).SoundFx = Clip("Heart");
		PowerUpSpeed speed = Trigger<PowerUpSpeed>("PowerUpSpeed", new Vector3(60f, 1f, 0f), new Vector3(1f, 1f, 1f));
		speed.IconSpriteName = "PowerUpSpeed";
		speed.DurationSeconds = 4f;
		speed.ContinuousEffect = Prefab("SpeedEffect");
		Trigger<DamageDealer>("Enemy", new Vector3(90f, 0.5f, 0f), new Vector3(1f, 1f, 1f)).SoundFx = Clip("Hit");
		// The coin dropped by the flying enemy is a prefab with its own trigger collider and coin
		// script, made apart from the placed coins.
		GameObject drop = Prefab("CoinDrop");
		drop.AddComponent<Collider>().isTrigger = true;
		drop.AddComponent<CoinCollected>();
		// It sits at x = 130 and y = 4 with a 2-unit box, so it spans y 3 to 5; its only drop
		// entry is the coin prefab above.
		DamageDealerBouncedOn flyer = Trigger<DamageDealerBouncedOn>("FlyingEnemy", new Vector3(130f, 4f, 0f), new Vector3(2f, 2f, 2f));
		flyer.AvailableDrops = new[] { new ItemDrop.ItemDropContainer(drop, 3, 3) };
		GameObject springBoard = Node("SpringBoard", null, new Vector3(160f, 0f, 0f));
		Add<Animation>(springBoard, "Board");
		// Trigger makes a root object, so the spring is moved under the board after it is built.
		Trigger<SpringBoard>("Spring", new Vector3(160f, 0.5f, 0f), new Vector3(1f, 1f, 1f)).transform.parent = springBoard.transform;
		for (float x = 180f; x <= 230f; x += 2f)
		{
			Coin(new Vector3(x, 1f, 0f));
		}
		// A 1 by 20 by 10 box centred at y = 5, so it spans y -5 to 15 and x 249.5 to 250.5.
		ReachedFinishLine finish = Trigger<ReachedFinishLine>("FinishLine", new Vector3(FinishLineX, 5f, 0f), new Vector3(1f, 20f, 10f));
		finish.Fireworks1 = Prefab("Fireworks1");
		finish.Fireworks2 = Prefab("Fireworks2");
		finish.Fireworks3 = Prefab("Fireworks3");
	}

	public static CoinCollected Coin(Vector3 position)
	{
		// Every coin is a 1-unit trigger with its own Coin clip.
		CoinCollected coin = Trigger<CoinCollected>("Coin", position, new Vector3(1f, 1f, 1f));
		coin.SoundFx = Clip("Coin");
		return coin;
	}

	private static void BuildHud(GameObject screen)
	{
		GameObject hudObject = Node("HUD", null);
		hudObject.tag = "HUD";
		HUDManager hud = hudObject.AddComponent<HUDManager>();
		Hud = hud;
		hud.CoinCount = Add<UILabel>(hudObject, "CoinCount");
		hud.PlayTimeCount = Add<UILabel>(hudObject, "PlayTimeCount");
		hud.CoinBonusSound = Clip("CoinBonus");
		hud.Coins2X = Node("Coins2X", hudObject, false);
		hud.Coins3X = Node("Coins3X", hudObject, false);
		hud.Coins4X = Node("Coins4X", hudObject, false);
		hud.Coins5X = Node("Coins5X", hudObject, false);
		hud.Coins10X = Node("Coins10X", hudObject, false);
		// Three hearts and three damaged hearts, all of them active at build time.
		hud.Hearts = new GameObject[3];
		hud.HeartsDamaged = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			hud.Hearts[i] = Node("Heart" + i, hudObject);
			hud.HeartsDamaged[i] = Node("HeartDamaged" + i, hudObject);
		}
		hud.PowerUpIcon = Add<UISprite>(hudObject, "PowerUpIcon");
		hud.PowerUpIcon.gameObject.AddComponent<Animation>();
		hud.ShowRateUs = true;

		// The goal panel reuses Preview and starts hidden; its start button both unpauses the game
		// and hides the panel through DeactivateTarget.
		GameObject goals = Node("LevelGoals", hudObject, false);
		hud.LevelGoals = goals;
		StartButton = Preview(goals).StartGameButton;
		StartButton.AddComponent<UnpauseGameButtonOnClick>();
		StartButton.AddComponent<DeactivateAndClick>().DeactivateTarget = goals;

		// The results panel and every mark in it start hidden, while its description labels are
		// active children of it.
		GameObject results = Node("LevelResults", hudObject, false);
		hud.LevelResults = results;
		hud.GoalOneDescription = Add<UILabel>(results, "GoalOneDescription").gameObject;
		hud.GoalTwoDescription = Add<UILabel>(results, "GoalTwoDescription").gameObject;
		hud.GoalThreeDescription = Add<UILabel>(results, "GoalThreeDescription").gameObject;
		hud.GoalOneCompleted = Node("GoalOneCompleted", results, false);
		hud.GoalTwoCompleted = Node("GoalTwoCompleted", results, false);
		hud.GoalThreeCompleted = Node("GoalThreeCompleted", results, false);
		hud.LevelPassed = Node("LevelPassed", results, false);
		hud.LevelFailed = Node("LevelFailed", results, false);
		// ButtonNext is the only results button built hidden.
		Button<NextLevelOnButtonClick>(results, "ButtonNext").SetActive(false);
		Button<RestartLevelOnButtonClick>(results, "ButtonRestart");
		Button<LoadSceneOnButtonClick>(results, "ButtonGiveUp").GetComponent<LoadSceneOnButtonClick>().LeavingReason = LoadSceneOnButtonClick.LeavingLevelReason.GiveUpMenu;
		Button<LoadSceneOnButtonClick>(results, "ButtonLevelSelect");
		Button<ShowAdOnClick>(results, "ButtonAd");
		Button<ShowAllLeaderboardsOnClick>(results, "ButtonLeaderboards");
		Button<UpdateAchievementsOnClick>(results, "ButtonAchievements");
		// Both leaving buttons go to the level select; only ButtonGiveUp sets a LeavingReason, and
		// ButtonLevelSelect keeps the default.
		foreach (LoadSceneOnButtonClick leave in new[] { results.transform.FindChild("ButtonGiveUp").GetComponent<LoadSceneOnButtonClick>(), results.transform.FindChild("ButtonLevelSelect").GetComponent<LoadSceneOnButtonClick>() })
		{
			leave.SceneName = LevelSelect;
		}

		// The rate prompt holds two buttons that differ only in the option they set.
		hud.RateUs = Node("RateUs", hudObject, false);
		Button<SetRateOptionOnClick>(hud.RateUs, "ButtonRate").GetComponent<SetRateOptionOnClick>().Option = SetRateOptionOnClick.RateOptions.Rated;
		Button<SetRateOptionOnClick>(hud.RateUs, "ButtonNever").GetComponent<SetRateOptionOnClick>().Option = SetRateOptionOnClick.RateOptions.DoNotShowAgain;

		hud.OptionMenu = Node("OptionMenu", hudObject, false);
		Button<HudOptionButtonClick>(hud.OptionMenu, "ButtonResume");
		Button<LoadSceneOnButtonClick>(hud.OptionMenu, "ButtonQuitLevel").GetComponent<LoadSceneOnButtonClick>().LeavingReason = LoadSceneOnButtonClick.LeavingLevelReason.OptionMenu;
		// The option menu's resume button carries the same click script as ButtonOptions below,
		// but without ShowDialog set.
		hud.OptionMenu.transform.FindChild("ButtonQuitLevel").GetComponent<LoadSceneOnButtonClick>().SceneName = LevelSelect;

		// There are two death menus: one with only a restart button, and one with only a give-up
		// button that leads to the level select.
		hud.DiedMenu = Node("DiedMenu", hudObject, false);
		Button<RestartLevelOnButtonClick>(hud.DiedMenu, "ButtonRestart");
		hud.DiedWithGiveUpMenu = Node("DiedWithGiveUpMenu", hudObject, false);
		Button<LoadSceneOnButtonClick>(hud.DiedWithGiveUpMenu, "ButtonGiveUp").GetComponent<LoadSceneOnButtonClick>().LeavingReason = LoadSceneOnButtonClick.LeavingLevelReason.GiveUpMenu;
		hud.DiedWithGiveUpMenu.transform.FindChild("ButtonGiveUp").GetComponent<LoadSceneOnButtonClick>().SceneName = LevelSelect;

		OptionsButton = Button<HudOptionButtonClick>(hudObject, "ButtonOptions");
		OptionsButton.GetComponent<HudOptionButtonClick>().ShowDialog = true;
		OptionsButton.AddComponent<SoundFxOnClick>().SoundFx = Clip("Click");
		PauseButton = Button<PauseGameOnButtonClick>(hudObject, "ButtonPause");
		Button<UnpauseSoundManagerOnButtonClick>(hudObject, "ButtonSound");
		// These two are the objects the example sends OnPress to.
		TapArea = Button<TapHandler>(hudObject, "TapArea");
		UsePowerUpButton = Button<UsePowerUp>(hudObject, "ButtonPowerUp");
	}
}
