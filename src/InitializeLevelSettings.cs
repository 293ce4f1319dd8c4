/*
 * Prepares each level scene. It fills the loading bar, makes sure a SoundManager exists, plays
 * music and pre-caches a full-screen ad. It then hides the loading screen, reports the screen to
 * analytics and decides whether the HUD shows the level goals.
 */
using UnityEngine;

public class InitializeLevelSettings : MonoBehaviour
{
	public AdManager.AdNetwork AdNetwork;
	public AudioClip BackgroundMusic;
	/// <summary>
	/// Static, so the scene index written in OnDisable outlives the scene and is seen by the next
	/// scene's instance.
	/// </summary>
	private static int PreviousLevelLoaded = 0;
	private GameObject levelLoadingScreen;
	public int PreviousLevel;

	private void Awake()
	{
		if (levelLoadingScreen == null)
		{
			levelLoadingScreen = GameObject.FindWithTag("LevelLoadScreen");
		}
		if (levelLoadingScreen != null)
		{
			levelLoadingScreen.GetComponentInChildren<UISlider>().sliderValue = 1;
		}
		GameObject soundObj = GameObject.FindWithTag("SoundManager");
		// Creates and tags a SoundManager when none is found, so the Instance call below has an
		// object to use.
		if (soundObj == null)
		{
			soundObj = new GameObject();
			soundObj.AddComponent<SoundManager>();
			soundObj.tag = "SoundManager";
			soundObj.name = "SoundManager";
		}
		
		SoundManager.Instance.PlayBackgroundMusic(BackgroundMusic, true);

		PreviousLevel = PreviousLevelLoaded;
		// Whatever network is set on the component is replaced with ChartBoost here.
		AdNetwork = AdManager.AdNetwork.ChartBoost;
		AdManager adManager = AdManager.GetInstance();
		if (!adManager.IsCached(AdNetwork, AdManager.DisplayedAdType.FullScreen))
		{
			adManager.CacheAd(AdNetwork, AdManager.DisplayedAdType.FullScreen);
		}
	}

	private void OnDisable()
	{
		PreviousLevelLoaded = Application.loadedLevel;
	}

	private void Start()
	{
		if (levelLoadingScreen != null)
		{
			levelLoadingScreen.SetActive(false);
		}
		GoogleAnalyticsManager.Instance().SendScreen(Application.loadedLevelName);
		GameObject hudObj = GameObject.FindWithTag("HUD");
		if (hudObj != null)
		{
			HUDManager hud = hudObj.GetComponent<HUDManager>();
			// Goals are shown, which also pauses the game, unless the recorded previous level is 0
			// or this is scene 1.
			if (PreviousLevelLoaded != 0 &&
			    Application.loadedLevel != 1)
			{
				hud.DisplayLevelGoals();
			}
			else
			{
				hud.HideLevelGoals();
			}
		}
	}
}
