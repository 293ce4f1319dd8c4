/*
 * Loads the next level scene after sending a played-next-level analytics event. It shows the
 * loading screen and restores normal time first, then loads a quarter second later.
 */
using Briveno;

using UnityEngine;


public class NextLevelOnButtonClick : MonoBehaviour
{
	private GameObject levelLoadingScreen;

	private MonsterRunner runner;

	private void Awake()
    {
		if(levelLoadingScreen == null)
		{
			levelLoadingScreen = GameObject.FindWithTag("LevelLoadScreen");
		}

		runner = GameObject.FindWithTag("Player").GetComponent<MonsterRunner>();
	}

    private void LoadLevel()
	{
        // The next scene is found from the build index, not the scene name. At build index 3 it
        // loads the prefix followed by "0004".
        Application.LoadLevel(SharedResources.LevelScenePrefix + (Application.loadedLevel + 1).ToString("D4"));
	}

    private void OnClick()
    {
		levelLoadingScreen.SetActive(true);
		levelLoadingScreen.GetComponentInChildren<UISlider>().sliderValue = 0;

		GoogleAnalyticsManager.Instance().SendEvent(GACategories.GamePlay, GAActions.PlayedNextLevel, Application.loadedLevelName, 1);

		// Time is reset first because Invoke uses scaled time and would not fire at a time scale
		// of 0.
		Time.timeScale = 1;
		Invoke("LoadLevel", 0.25f);
    }
}
