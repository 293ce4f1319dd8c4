using Briveno;
using UnityEngine;

/// <summary>
/// Starts the game on the first scene: loads the saves, from the cloud unless LocalOnly is set,
/// moves the loading screen's bar with the progress and opens the level select once loading
/// completes.
/// </summary>
public class InitializeGameData : MonoBehaviour
{
	public string LevelSelectScene = "LevelSelect";
	public bool LocalOnly;
	private UISlider loadingBar;

	private void HandleLoadingEvent(object sender, LoadingEventArgs e)
	{
		loadingBar.sliderValue = e.CurrentProgressPercentage;
		if (e.Completed)
		{
			Application.LoadLevel(LevelSelectScene);
		}
	}

	private void OnDisable()
	{
		LevelDataInitializer.LoadingEvent -= HandleLoadingEvent;
	}

	private void Start()
	{
		loadingBar = GameObject.FindWithTag("LevelLoadScreen").GetComponentInChildren<UISlider>();
		LevelDataInitializer.LoadingEvent += HandleLoadingEvent;
		if (LocalOnly)
		{
			LevelDataInitializer.InitializeLevelsLocalOnly();
		}
		else
		{
			LevelDataInitializer.InitializeLevels();
		}
	}
}
