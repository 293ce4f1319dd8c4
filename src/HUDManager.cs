/*
 * Drives the in-level HUD. Awake finds the MonsterRunner tagged Player. Start subscribes to its
 * coin, coin-bonus, heart and power-up events, and OnDisable unsubscribes. Each event becomes
 * label text, toggled objects, sounds or scale tweens, and Update shows the runner's playing time
 * every frame. Other scripts call the public Display and Hide methods to open the goals, options,
 * death and results screens. The goals and options screens pause the runner, and only
 * HideOptionDialog unpauses it here. DisplayLevelResults fills in the goal texts, then runs the
 * ShowCompleted coroutine to animate each passed goal in turn.
 */
using System;
using Briveno;
using UnityEngine;

public class HUDManager : MonoBehaviour
{
	public UILabel CoinCount;
	public GameObject Coins10X;
	public GameObject Coins2X;
	public GameObject Coins3X;
	public GameObject Coins4X;
	public GameObject Coins5X;
	public AudioClip CoinBonusSound;
	public GameObject DiedMenu;
	public GameObject DiedWithGiveUpMenu;
	/// <summary>
	/// Length in seconds of the shrink tween that plays when a heart is gained or lost.
	/// </summary>
	public float HeartEffectTime = 0.5f;
	public GameObject[] Hearts;
	public GameObject[] HeartsDamaged;
	public GameObject GoalOneCompleted;
	public GameObject GoalOneDescription;
	public GameObject GoalThreeCompleted;
	public GameObject GoalThreeDescription;
	public GameObject GoalTwoCompleted;
	public GameObject GoalTwoDescription;
	public GameObject LevelFailed;
	public GameObject LevelGoals;
	public GameObject LevelPassed;
	public GameObject LevelResults;
	public GameObject OptionMenu;
	public UILabel PlayTimeCount;
	public UISprite PowerUpIcon;
	public string RateOptionKey = "RateOption";
	public GameObject RateUs;
	/// <summary>
	/// Used both as the length of each grow or shrink tween on a completed goal and as the wait
	/// after it.
	/// </summary>
	public float ResultsEffectTime = 0.25f;
	public bool ShowRateUs;
	/// <summary>
	/// Retry count at which a give-up option replaces the usual choices, but only while no later
	/// level is unlocked.
	/// </summary>
	public int TimesBeforeGiveUp = 10;
	/// <summary>
	/// Holds the value that the delayed SetPowerUpIconAlpha call copies onto the power-up icon.
	/// </summary>
	private float alpha;
	/// <summary>
	/// Captured in Start so that a heart scaled up by a previous effect can be put back to its
	/// resting size.
	/// </summary>
	private Vector3 heartsDamagedOriginalScale;
	private Vector3 heartsOriginalScale;
	private MonsterRunner runner;

	public void DisplayLevelGoals()
	{
		runner.PauseGame();
		LevelGoals.SetActive(true);
	}

	public void DisplayLevelResults(LevelResult levelResults, LevelRequirement levelRequirements,
	                                GameSummaryData gameSummary)
	{
		GoalOneDescription.GetComponent<UILabel>().text =
			levelRequirements.Goals[0].GetDescription();
		GoalTwoDescription.GetComponent<UILabel>().text =
			levelRequirements.Goals[1].GetDescription();
		GoalThreeDescription.GetComponent<UILabel>().text =
			levelRequirements.Goals[2].GetDescription();

		LevelResults.SetActive(true);
		// The level counts as passed when any one of the three goals passed, not only when all of
		// them did.
		bool goalsPassed = levelResults.GoalResults[0].Passed ||
		                   levelResults.GoalResults[1].Passed ||
		                   levelResults.GoalResults[2].Passed;
		LevelFailed.SetActive(!goalsPassed);
		LevelPassed.SetActive(goalsPassed);

		// Compares scene indices. With highest unlocked 5 and loaded level 5 there is no next
		// level, and with 6 there is.
		bool nextLevelAvailable = gameSummary.HighestLevelUnlocked > Application.loadedLevel;
		// With the default of 10, the give-up button appears from the tenth retry on when nothing
		// later is unlocked. Otherwise it stays hidden and the Next button follows availability.
		if (!nextLevelAvailable && gameSummary.TimesLevelRetried >= TimesBeforeGiveUp)
		{
			LevelResults.transform.FindChild("ButtonGiveUp").gameObject.SetActive(true);
		}
		else
		{
			LevelResults.transform.FindChild("ButtonGiveUp").gameObject.SetActive(false);
			LevelResults.transform.FindChild("ButtonNext").gameObject.SetActive(nextLevelAvailable);
		}
		// The restart button is told to count this as a retry only when the level was failed.
		LevelResults.transform.FindChild("ButtonRestart").GetComponent<RestartLevelOnButtonClick>()
			.SetRetryCount = !goalsPassed;

		// Started by name, so the goal animations play over time after this method returns.
		StartCoroutine("ShowCompleted", levelResults);
	}

	public void DisplayOptionDialog()
	{
		runner.PauseGame();
		SoundManager.Instance.Pause();
		OptionMenu.SetActive(true);
	}

	public void DisplayRestartDialog()
	{
		var gameSummary = GameSummaryContainer.GetInstance().GameSummaryData;
		bool nextLevelAvailable = gameSummary.HighestLevelUnlocked > Application.loadedLevel;
		if (!nextLevelAvailable && gameSummary.TimesLevelRetried >= TimesBeforeGiveUp)
		{
			DiedWithGiveUpMenu.SetActive(true);
			DiedMenu.SetActive(false);
		}
		else
		{
			DiedWithGiveUpMenu.SetActive(false);
			DiedMenu.SetActive(true);
		}

		GoogleAnalyticsManager.Instance().SendEvent(GACategories.GamePlay, GAActions.PlayerDied,
		                                            Application.loadedLevelName, 1);
	}

	public void HideLevelGoals()
	{
		LevelGoals.SetActive(false);
	}

	public void HideOptionDialog()
	{
		OptionMenu.SetActive(false);
		runner.UnpauseGame();
		SoundManager.Instance.Unpause();
	}

	private void ApplyEffects(GameObject goal, bool forward, float time)
	{
		if (forward)
		{
			// Forward doubles x and y of the current scale and backward halves it, keeping z. A
			// forward tween that has finished, followed by a backward one, ends at the starting
			// size.
			TweenScale.Begin(goal, time,
			                 Vector3.Scale(goal.transform.localScale, new Vector3(2f, 2f, 1f)));
		}
		else
		{
			TweenScale.Begin(goal, time,
			                 Vector3.Scale(goal.transform.localScale, new Vector3(0.5f, 0.5f, 1f)));
		}
	}

	private void Awake()
	{
		runner = GameObject.FindWithTag("Player").GetComponent<MonsterRunner>();
		LevelGoals.GetComponent<LevelPreviewDecorator>().UpdateGuiObjects(Application.loadedLevel);
	}

	private void OnCoinBonusUpdated(object sender, CountUpdatedEventArgs e)
	{
		// The badge for the previous multiplier is hidden before the new one is shown. Counts
		// other than 2, 3, 4, 5 and 10 match no case, so dropping to 1 just hides the old badge
		// without a sound.
		switch (e.OldCount)
		{
			case 2:
				Coins2X.SetActive(false);
				break;
			case 3:
				Coins3X.SetActive(false);
				break;
			case 4:
				Coins4X.SetActive(false);
				break;
			case 5:
				Coins5X.SetActive(false);
				break;
			case 10:
				Coins10X.SetActive(false);
				break;
		}

		switch (e.Count)
		{
			case 2:
				Coins2X.SetActive(true);
				SoundManager.Instance.PlaySoundFx(CoinBonusSound, transform.position);
				break;
			case 3:
				Coins3X.SetActive(true);
				SoundManager.Instance.PlaySoundFx(CoinBonusSound, transform.position);
				break;
			case 4:
				Coins4X.SetActive(true);
				SoundManager.Instance.PlaySoundFx(CoinBonusSound, transform.position);
				break;
			case 5:
				Coins5X.SetActive(true);
				SoundManager.Instance.PlaySoundFx(CoinBonusSound, transform.position);
				break;
			case 10:
				Coins10X.SetActive(true);
				SoundManager.Instance.PlaySoundFx(CoinBonusSound, transform.position);
				break;
		}
	}

	private void OnCoinUpdated(object sender, CountUpdatedEventArgs e)
	{
		CoinCount.text = e.Count.ToString();
	}

	private void OnDisable()
	{
		// Guards against Awake having failed to find a runner, in which case nothing was
		// subscribed.
		if (runner != null)
		{
			runner.CoinBonusUpdatedEvent -= OnCoinBonusUpdated;
			runner.CoinUpdatedEvent -= OnCoinUpdated;
			runner.HeartUpdatedEvent -= OnHeartUpdated;
			runner.PowerUpUpdatedEvent -= OnPowerUpUpdated;
		}
	}

	private void OnHeartUpdated(object sender, CountUpdatedEventArgs e)
	{
		// Picks the heart that changed. Healing from 2 to 3 gives index 2, losing from 3 to 2 also
		// gives 2, and indices outside Hearts are ignored.
		var heartIndex = (e.Count > e.OldCount) ? e.Count - 1 : e.Count;
		if (heartIndex < Hearts.Length && heartIndex >= 0)
		{
			GameObject heart = Hearts[heartIndex];
			GameObject heartDamaged = HeartsDamaged[heartIndex];
			bool heal = e.Count > e.OldCount;
			if (heal)
			{
				heart.SetActive(true);
				heartDamaged.SetActive(false);

				// Reset first so that a damaged icon enlarged by an earlier hit does not keep its
				// enlarged scale.
				heartDamaged.transform.localScale = heartsDamagedOriginalScale;
				// The heart is blown up to four times its size, then tweened to a quarter of that,
				// which is its size before, over HeartEffectTime.
				heart.transform.localScale = Vector3.Scale(heart.transform.localScale,
				                                           new Vector3(4f, 4f, 1f));
				TweenScale.Begin(heart, HeartEffectTime,
				                 Vector3.Scale(heart.transform.localScale,
				                               new Vector3(0.25f, 0.25f, 1f)));
			}
			else
			{
				heart.SetActive(false);
				// The now hidden full heart gets its original scale back, so a later heal starts
				// from the resting size.
				heart.transform.localScale = heartsOriginalScale;
				heartDamaged.SetActive(true);
				heartDamaged.transform.localScale = Vector3.Scale(
					heartDamaged.transform.localScale, new Vector3(4f, 4f, 1f));
				TweenScale.Begin(heartDamaged, HeartEffectTime,
				                 Vector3.Scale(heartDamaged.transform.localScale,
				                               new Vector3(0.25f, 0.25f, 1f)));
			}
		}
	}

	private void OnPowerUpUpdated(object sender, PowerUpUpdatedEventArgs e)
	{
		// The icon is hidden when there is no power-up or when the power-up is already enabled. It
		// is only shown for one that is waiting to be used.
		if (e.PowerUp == null)
		{
			PowerUpIcon.gameObject.SetActive(false);
		}
		else if (e.PowerUp.PowerUpEnabled)
		{
			PowerUpIcon.gameObject.SetActive(false);
		}
		else
		{
			// Drops any pending alpha update so the 0.5 second delay counts from this latest
			// event.
			CancelInvoke("SetPowerUpIconAlpha");
			PowerUpIcon.spriteName = e.PowerUp.IconSpriteName;
			PowerUpIcon.gameObject.SetActive(true);
			if (e.IsUsable)
			{
				alpha = 1f;
				Invoke("SetPowerUpIconAlpha", 0.5f);
			}
			else
			{
				alpha = 0.25f;
				Invoke("SetPowerUpIconAlpha", 0.5f);
			}
			// The pop animation plays only for power-ups that did not come from the queue.
			if (!e.FromQueue)
			{
				PowerUpIcon.animation.Play();
			}
		}
	}

	private void SetPowerUpIconAlpha()
	{
		PowerUpIcon.alpha = alpha;
	}

	private System.Collections.IEnumerator ShowCompleted(LevelResult levelResults)
	{
		// Each passed goal in order gets red text, a shown tick, a grow and a shrink, each lasting
		// ResultsEffectTime. At the default 0.25 seconds, three passed goals take 1.5 seconds
		// before the rate check.
		if (levelResults.GoalResults[0].Passed)
		{
			GoalOneDescription.GetComponent<UILabel>().color = Color.red;
			GoalOneCompleted.SetActive(true);
			ApplyEffects(GoalOneCompleted, true, ResultsEffectTime);
			yield return new WaitForSeconds(ResultsEffectTime);
			ApplyEffects(GoalOneCompleted, false, ResultsEffectTime);
			yield return new WaitForSeconds(ResultsEffectTime);
		}
		if (levelResults.GoalResults[1].Passed)
		{
			GoalTwoDescription.GetComponent<UILabel>().color = Color.red;
			GoalTwoCompleted.SetActive(true);
			ApplyEffects(GoalTwoCompleted, true, ResultsEffectTime);
			yield return new WaitForSeconds(ResultsEffectTime);
			ApplyEffects(GoalTwoCompleted, false, ResultsEffectTime);
			yield return new WaitForSeconds(ResultsEffectTime);
		}
		if (levelResults.GoalResults[2].Passed)
		{
			GoalThreeDescription.GetComponent<UILabel>().color = Color.red;
			GoalThreeCompleted.SetActive(true);
			ApplyEffects(GoalThreeCompleted, true, ResultsEffectTime);
			yield return new WaitForSeconds(ResultsEffectTime);
			ApplyEffects(GoalThreeCompleted, false, ResultsEffectTime);
			yield return new WaitForSeconds(ResultsEffectTime);
		}
		if (ShowRateUs)
		{
			if (levelResults.GoalResults[0].Passed || levelResults.GoalResults[1].Passed ||
			    levelResults.GoalResults[2].Passed)
			{
				// Reads the stored rating choice, defaulting to 0 cast to the enum. The dialog
				// opens only while that choice is NotRated.
				var rateOption =
					(SetRateOptionOnClick.RateOptions)
					PlayerPrefsFast.GetInt(RateOptionKey, 0);
				if (rateOption == SetRateOptionOnClick.RateOptions.NotRated)
				{
					RateUs.SetActive(true);
				}
			}
		}
	}

	private void Start()
	{
		// Sets the initial display, because the event handlers only react to later changes.
		PlayTimeCount.text = "00:00";
		CoinCount.text = runner.Coins.ToString();
		PowerUpIcon.gameObject.SetActive(false);

		runner.CoinBonusUpdatedEvent += OnCoinBonusUpdated;
		runner.CoinUpdatedEvent += OnCoinUpdated;
		runner.HeartUpdatedEvent += OnHeartUpdated;
		runner.PowerUpUpdatedEvent += OnPowerUpUpdated;

		// Hearts below runner.Life show full and the rest show damaged. With Life 2 and three
		// hearts, indices 0 and 1 are full and 2 is damaged.
		for (int i = 0; i < Hearts.Length; i++)
		{
			Hearts[i].SetActive(i < runner.Life);
			HeartsDamaged[i].SetActive(i >= runner.Life);
		}
		// The first heart's scale serves as the reset scale for every heart, and likewise for the
		// damaged ones.
		heartsOriginalScale = Hearts[0].transform.localScale;
		heartsDamagedOriginalScale = HeartsDamaged[0].transform.localScale;
	}

	private void Update()
	{
		if (runner != null)
		{
			int secs;
			// Whole seconds are split into minutes and seconds. For example, 125.7 truncates to
			// 125, giving 2 and 5, shown as "02:05".
			var mins = Math.DivRem((int) runner.PlayingTime, 60, out secs);
			PlayTimeCount.text = string.Format("{0}:{1}", mins.ToString("D2"), secs.ToString("D2"));
		}
	}
}
