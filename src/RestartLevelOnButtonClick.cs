/*
 * Restart button: it shows the loading screen with its slider reset, logs a replay event and can
 * record a retry in the game summary and save it. It then restores normal time and reloads the
 * current scene a quarter second later.
 */
using UnityEngine;

public class RestartLevelOnButtonClick : MonoBehaviour
{
    public bool SetRetryCount = true;
    GameObject levelLoadingScreen;
    MonsterRunner runner;

    private void LoadLevel()
    {
        // The scene name is the shared prefix plus the build index padded to four digits, so index
        // 7 loads the prefix followed by 0007.
        Application.LoadLevel(Briveno.SharedResources.LevelScenePrefix + Application.loadedLevel.ToString("D4"));
    }

    private void OnClick()
    {
        levelLoadingScreen.SetActive(true);
        levelLoadingScreen.GetComponentInChildren<UISlider>().sliderValue = 0;
        GoogleAnalyticsManager.Instance().SendEvent(Briveno.GACategories.GamePlay,Briveno.GAActions.ReplayedLevel,Application.loadedLevelName,1);    
        if(SetRetryCount)
        {
            Briveno.GameSummaryContainer gameSummaryContainer = Briveno.GameSummaryContainer.GetInstance();
            gameSummaryContainer.GameSummaryData.RetryLevel(Application.loadedLevel);
            Briveno.GameSummaryIo.SaveGameSummaryLocal(gameSummaryContainer);
            Briveno.GameSummaryIo.SaveGameSummaryToCloud(gameSummaryContainer);
        }
        // Invoke runs on scaled time, so with timeScale at 0 the reload would never fire;
        // resetting it first lets LoadLevel run.
        Time.timeScale = 1;
        Invoke("LoadLevel",0.25f);
    }

    private void Awake()
    {
        if(levelLoadingScreen == null)
        {
            levelLoadingScreen = GameObject.FindWithTag("LevelLoadScreen");
        }
        runner = GameObject.FindWithTag("Player").GetComponent<MonsterRunner>();
    }
}
