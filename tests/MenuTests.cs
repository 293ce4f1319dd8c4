/*
 * Drives menus, ads, prompts, input and the NGUI inventory components through the test engine
 * inherited from GameTest: each test loads or builds a scene, clicks or steps frames, then checks
 * scene state, printed lines, analytics hits or stored preferences. LoadInventory is shared by the
 * four inventory tests; it registers a throwaway scene whose build callback runs on load, so the
 * objects the callbacks capture are set once LoadInventory returns. UIItemSlot.ItemInHand is
 * static, so LoadInventory clears it and the slot tests then put their own item in hand.
 */
using System.Collections.Generic;
using System.IO;
using Briveno;
using UnityEngine;
using Xunit;

/// <summary>
/// Leaving a level, leaderboards, ads, the rate prompt, the back key, the
/// tutorial trigger, dragging a body with the mouse and the NGUI inventory examples.
/// </summary>
public class MenuTests : GameTest
{
	/// <summary>
	/// Both level bounds are 7, which fixes the item level that the EquipItems test expects.
	/// </summary>
	private static readonly InvBaseItem Sword = new InvBaseItem { id = 1, name = "Sword", slot = InvBaseItem.Slot.Weapon, minItemLevel = 7, maxItemLevel = 7 };
	/// <summary>
	/// Only ids 1 and 2 exist in the test database, so any other id, such as the 99 used below,
	/// cannot be resolved.
	/// </summary>
	private static readonly InvBaseItem Buckler = new InvBaseItem { id = 2, name = "Buckler", slot = InvBaseItem.Slot.Shield };

	/// <summary>
	/// A scene of its own with an item database of a sword and a buckler, and a player object.
	/// </summary>
	private static GameObject LoadInventory(System.Action<GameObject> build)
	{
		// Assigned inside the scene callback, so it is still null until Application.LoadLevel
		// builds the scene.
		GameObject player = null;
		Engine.AddScene("Inventory", () =>
		{
			Scenes.Node("Database", null).AddComponent<InvDatabase>().items = new List<InvBaseItem> { Sword, Buckler };
			player = Scenes.Node("Player", null);
			build(player);
		});
		Application.LoadLevel("Inventory");
		// Cleared after the load because ItemInHand is static and would otherwise carry an item
		// over from an earlier test.
		UIItemSlot.ItemInHand = null;
		return player;
	}

	/// <summary>
	/// Each row pairs a panel, its leave button and the action name in the expected analytics hit,
	/// e.g. event General/LeavingLevelOptionMenu/Level0001 = 1.
	/// </summary>
	[Theory]
	[InlineData("OptionMenu", "ButtonQuitLevel", "LeavingLevelOptionMenu")]
	[InlineData("DiedWithGiveUpMenu", "ButtonGiveUp", "LeavingLevelGiveUpMenu")]
	[InlineData("LevelResults", "ButtonLevelSelect", "LeavingLevelLevelResults")]
	public void LeavingShowsTheLoadingScreenReportsTheReasonAndLoadsTheScene(string panel, string button, string action)
	{
		StartRunning();
		GameObject menu = Child(Scenes.Hud.gameObject, panel);
		menu.SetActive(true);
		// Time is frozen as under an open menu; the loading sequence must still advance when
		// Engine.Run steps the frames.
		Time.timeScale = 0f;
		Click(Child(menu, button));
		GameObject screen = GameObject.FindWithTag("LevelLoadScreen");
		Assert.NotNull(screen);
		Assert.Equal(0f, screen.GetComponentInChildren<UISlider>().sliderValue);
		Assert.Contains("event General/" + action + "/Level0001 = 1", GoogleAnalyticsManager.Instance().Hits);
		// At 0.2 s the level is still loaded and by 0.26 s the level select is, so the switch must
		// happen inside that window.
		Engine.Run(0.2f);
		Assert.Equal("Level0001", Application.loadedLevelName);
		Engine.Run(0.06f);
		Assert.Equal(Scenes.LevelSelect, Application.loadedLevelName);
	}

	[Fact]
	public void LeaderboardsShowTheScoresTheFinishLineSubmitted()
	{
		RunToFinish(200);
		// Finishing a level must not print scores on its own; they only appear once the
		// leaderboard button is clicked.
		Assert.DoesNotContain(Engine.Printed, line => line.StartsWith("Leaderboard "));
		Click(Child(Scenes.Hud.LevelResults, "ButtonLeaderboards"));
		Assert.Contains("Leaderboard LEADERBOARD_ID_TOTAL_COINS_COLLECTED: 200", Engine.Printed);
		Assert.Contains(Engine.Printed, line => line.StartsWith("Leaderboard LEADERBOARD_ID_LEVEL_01: "));
	}

	[Fact]
	public void AnAdCachedAtLevelLoadIsShownOnceOnClick()
	{
		AdManager ads = AdManager.GetInstance();
		LoadLevel(1);
		Assert.True(ads.IsCached(AdManager.AdNetwork.ChartBoost, AdManager.DisplayedAdType.FullScreen));
		ShowAdOnClick button = Scenes.Hud.LevelResults.transform.FindChild("ButtonAd").GetComponent<ShowAdOnClick>();
		int shown = ads.AdsShown;
		Click(button.gameObject);
		// The second click finds the cached ad used up and shows nothing, without logging a
		// missing ad.
		Click(button.gameObject);
		Assert.Equal(shown + 1, ads.AdsShown);
		Assert.DoesNotContain(Engine.Printed, line => line.StartsWith("No ChartBoost"));

		// With the cache check off, the click asks for an ad anyway, and the empty cache is
		// reported.
		button.RequireCachedFirst = false;
		Click(button.gameObject);
		Assert.Contains("No ChartBoost FullScreen ad is cached to show", Engine.Printed);

		// Loading a level caches a fresh ad again.
		LoadLevel(1);
		Assert.True(ads.IsCached(AdManager.AdNetwork.ChartBoost, AdManager.DisplayedAdType.FullScreen));
	}

	[Fact]
	public void TheRatePromptFollowsAPassedLevelUntilAChoiceIsStored()
	{
		string prefsFile = Path.Combine(DataPath, "prefs.bin");
		// Deleting the file makes the later read prove the choice was written out, not left over.
		File.Delete(prefsFile);
		PlayerPrefsFast.SetInt("RateOption", 0);
		RunToFinish(0);
		RunUntil(() => Scenes.Hud.RateUs.activeSelf);
		// Choosing Never must store DoNotShowAgain, so the next passed level shows LevelPassed but
		// not the prompt.
		Click(Child(Scenes.Hud.RateUs, "ButtonNever"));
		Assert.Equal((int)SetRateOptionOnClick.RateOptions.DoNotShowAgain, PlayerPrefsFast.GetInt("RateOption", 0));
		Assert.Contains("RateOption", File.ReadAllText(prefsFile));

		RunToFinish(0);
		Engine.Run(3f);
		Assert.True(Scenes.Hud.LevelPassed.activeSelf);
		Assert.False(Scenes.Hud.RateUs.activeSelf);
	}

	[Fact]
	public void TheBackKeyQuitsFromTheLevelSelect()
	{
		Application.LoadLevel(Scenes.LevelSelect);
		Engine.Step();
		Assert.False(Engine.QuitRequested);
		Engine.PressKey(KeyCode.Escape);
		Engine.Step();
		Assert.True(Engine.QuitRequested);
	}

	[Fact]
	public void TheTutorialHidesForGoodOnceThePlayerPassedItAndTriggersToggleTheirTargets()
	{
		PlayerPrefsFast.SetBool("TutorialEnabled", true);
		StartRunning();
		TutorialManager tutorial = Scenes.Trigger<TutorialManager>("Tutorial", new Vector3(30f, 1f, 0f), new Vector3(1f, 1f, 1f));
		tutorial.tag = "Tutorial";
		ActivateOnTriggerEnter toggle = Scenes.Trigger<ActivateOnTriggerEnter>("Toggle", new Vector3(35f, 1f, 0f), new Vector3(1f, 1f, 1f));
		// The hint starts inactive and the sign active, so the toggle's effect is visible on both.
		toggle.ActivateTarget = Scenes.Node("Hint", null, false);
		toggle.DeactivateTarget = Scenes.Node("Sign", null);
		Engine.Step();
		Assert.True(tutorial.gameObject.activeSelf);
		// Past x 33 the runner has crossed the tutorial trigger at 30 but not the toggle at 35, so
		// the pref is cleared while the hint is still hidden.
		RunUntil(() => Runner.transform.position.x >= 33f);
		Assert.False(PlayerPrefsFast.GetBool("TutorialEnabled", true));
		Assert.False(toggle.ActivateTarget.activeSelf);
		RunUntil(() => Runner.transform.position.x >= 37f);
		Assert.True(toggle.ActivateTarget.activeSelf);
		Assert.False(toggle.DeactivateTarget.activeSelf);

		// A fresh tutorial trigger in a new load hides itself on the first frame because the pref
		// is now false.
		LoadLevel(1);
		tutorial = Scenes.Trigger<TutorialManager>("Tutorial", new Vector3(30f, 1f, 0f), new Vector3(1f, 1f, 1f));
		Engine.Step();
		Assert.False(tutorial.gameObject.activeSelf);
	}

	[Fact]
	public void TheMouseDragsTheTargetWhileHeld()
	{
		GameObject body = null;
		Engine.AddScene("Drag", () =>
		{
			Scenes.Node("Camera", null).AddComponent<Camera>().tag = "MainCamera";
			body = Scenes.Node("Body", null);
			body.AddComponent<Rigidbody>();
			Scenes.Node("Dragger", null).AddComponent<test>().Target = body;
		});
		Application.LoadLevel("Drag");
		Engine.Step();
		Assert.Equal(0f, body.transform.position.z);
		// Holding the button at screen point (400, 240) for two frames must move the body to z 2.
		Engine.SetMouse(true, new Vector3(400f, 240f, 0f));
		Engine.Step(2);
		Assert.Equal(2f, body.transform.position.z, 3);
		// After release the body stays where it was and never moves sideways.
		Engine.SetMouse(false, new Vector3(400f, 240f, 0f));
		Engine.Step(2);
		Assert.Equal(2f, body.transform.position.z, 3);
		Assert.Equal(0f, body.transform.position.x, 3);
	}

	[Fact]
	public void EquipItemsEquipsTheKnownIdsAtStartAndGoes()
	{
		// Id 99 prints a warning and is skipped while id 1 equips the sword; the component then
		// removes itself.
		GameObject player = LoadInventory(p => p.AddComponent<EquipItems>().itemIDs = new[] { 99, 1 });
		Engine.Step();
		InvGameItem sword = player.GetComponent<InvEquipment>().GetItem(InvBaseItem.Slot.Weapon);
		Assert.Same(Sword, sword.baseItem);
		Assert.Equal(7, sword.itemLevel);
		Assert.Contains("Warning: Can't resolve the item ID of 99", Engine.Printed);
		Assert.Null(player.GetComponent<EquipItems>());
	}

	[Fact]
	public void EquipRandomItemEquipsItemsFromTheWholeDatabase()
	{
		InvEquipment equipment = null;
		GameObject player = LoadInventory(p => p.AddComponent<EquipRandomItem>().equipment = equipment = p.AddComponent<InvEquipment>());
		// A fixed seed makes the 20 random picks repeatable, so both slots end up filled.
		UnityEngine.Random.seed = 1;
		for (int i = 0; i < 20; i++)
		{
			Click(player);
		}
		Assert.Same(Sword, equipment.GetItem(InvBaseItem.Slot.Weapon).baseItem);
		Assert.Same(Buckler, equipment.GetItem(InvBaseItem.Slot.Shield).baseItem);
	}

	[Fact]
	public void AnEquipmentSlotTakesOnlyItemsOfItsKind()
	{
		InvEquipment equipment = null;
		UIEquipmentSlot slot = null;
		LoadInventory(p =>
		{
			equipment = p.AddComponent<InvEquipment>();
			slot = Scenes.Add<UIEquipmentSlot>(p, "WeaponSlot");
			slot.equipment = equipment;
			slot.slot = InvBaseItem.Slot.Weapon;
		});
		InvGameItem buckler = new InvGameItem(2, Buckler);
		InvGameItem sword = new InvGameItem(1, Sword);
		// A shield held over a weapon slot is refused: it stays in hand and the slot stays empty.
		UIItemSlot.ItemInHand = buckler;
		Click(slot.gameObject);
		Assert.Same(buckler, UIItemSlot.ItemInHand);
		Assert.Null(equipment.GetItem(InvBaseItem.Slot.Weapon));

		// A weapon is accepted, leaving the hand empty.
		UIItemSlot.ItemInHand = sword;
		Click(slot.gameObject);
		Assert.Null(UIItemSlot.ItemInHand);
		Assert.Same(sword, equipment.GetItem(InvBaseItem.Slot.Weapon));
	}

	[Fact]
	public void AStorageSlotSwapsWithItsIndex()
	{
		UIItemStorage storage = null;
		UIStorageSlot slot = null;
		LoadInventory(p =>
		{
			storage = p.AddComponent<UIItemStorage>();
			slot = Scenes.Add<UIStorageSlot>(p, "Slot2");
			slot.storage = storage;
			slot.slot = 2;
		});
		InvGameItem sword = new InvGameItem(1, Sword);
		InvGameItem buckler = new InvGameItem(2, Buckler);
		// Clicking slot 2 with the buckler in hand swaps it with the sword stored there and leaves
		// slot 0 empty.
		storage.Replace(2, sword);
		UIItemSlot.ItemInHand = buckler;
		Click(slot.gameObject);
		Assert.Same(sword, UIItemSlot.ItemInHand);
		Assert.Same(buckler, storage.GetItem(2));
		Assert.Null(storage.GetItem(0));
	}
}
