/*
 * Loads a named scene from a button. It can first send an analytics event that records why the
 * player left the level, and then it shows the loading screen. Time is restored to normal before
 * the load, which is delayed by a quarter second.
 */
using Briveno;

using UnityEngine;


public class LoadSceneOnButtonClick : MonoBehaviour
{
	/// <summary>
	/// Chooses which analytics action is sent. It matters only while TrackLeavingLevel is true.
	/// </summary>
	public enum LeavingLevelReason
	{
		OptionMenu,
		DiedMenu,
		GiveUpMenu,
		LevelResults
	}

    public string SceneName;
    public LeavingLevelReason LeavingReason = LeavingLevelReason.LevelResults;
    public bool TrackLeavingLevel = true;

    /// <summary>
    /// Private and never assigned elsewhere, so Awake always looks it up by the LevelLoadScreen
    /// tag.
    /// </summary>
    private GameObject levelLoadingScreen;

	private void Awake()
	{
		if(levelLoadingScreen == null)
		{
			levelLoadingScreen = GameObject.FindWithTag("LevelLoadScreen");
		}
	}

	private void LoadLevel()
	{
        Application.LoadLevel(SceneName);
	}

    private void OnClick()
    {
        if (TrackLeavingLevel)
        {
            string action;
            switch (LeavingReason)
            {
                case LeavingLevelReason.DiedMenu:
                    action = GAActions.LeavingLevelDiedMenu;
                    break;
                case LeavingLevelReason.GiveUpMenu:
                    action = GAActions.LeavingLevelGiveUpMenu;
                    break;
                case LeavingLevelReason.OptionMenu:
                    action = GAActions.LeavingLevelOptionMenu;
                    break;
                case LeavingLevelReason.LevelResults:
                // LevelResults and any other value map to the level-results action.
                default:
                    action = GAActions.LeavingLevelLevelResults;
                    break;
            }
            // The event carries the General category, the chosen action, the name of the scene
            // being left and a value of 1.
            GoogleAnalyticsManager.Instance().SendEvent(GACategories.General, action, Application.loadedLevelName, 1);
        }
        
		levelLoadingScreen.SetActive(true);
		levelLoadingScreen.GetComponentInChildren<UISlider>().sliderValue = 0;

        // Time is reset before Invoke because Invoke uses scaled time and would never fire while
        // the game is paused.
        Time.timeScale = 1;
        Invoke("LoadLevel", 0.25f);
    }
}
