/*
 * When clicked, shows the loading screen, resets its slider to 0, restores normal time and loads
 * the chosen level's scene a quarter second later.
 */
using Briveno;

using UnityEngine;


public class LoadLevelOnButtonClick : MonoBehaviour
{
    public GameObject LevelLoadingScreen;
    public int LevelToLoad=1;

	private void Awake()
	{
		if(LevelLoadingScreen == null)
		{
			LevelLoadingScreen = GameObject.FindWithTag("LevelLoadScreen");
		}
	}

	private void LoadLevel()
	{
        // The scene name is the shared prefix plus the level number padded to four digits, so
        // level 12 becomes the prefix followed by "0012".
        Application.LoadLevel(SharedResources.LevelScenePrefix + LevelToLoad.ToString("D4"));
	}

    private void OnClick()
    {
		LevelLoadingScreen.SetActive(true);
		LevelLoadingScreen.GetComponentInChildren<UISlider>().sliderValue = 0;
        // Invoke runs on scaled time, so with a time scale of 0, as when paused, the delayed load
        // would never fire.
        Time.timeScale = 1;
        Invoke("LoadLevel", 0.25f);
    }
}
