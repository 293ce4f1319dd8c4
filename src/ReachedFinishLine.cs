/*
 * Finish-line trigger that scores the level, celebrates, saves progress and reports stats when a
 * MonsterRunner crosses it. Start takes the level number from the loaded scene index and fetches
 * that level's requirements and stored results. On entry, three goals are checked, merged into the
 * stored results and saved locally and to the cloud. If any goal passed, the next level is
 * unlocked, the run's counts are added to the game summary, which is saved, and leaderboards are
 * sent new scores. One firework is scheduled per passed goal, followed by the results panel, and
 * analytics and achievements are updated.
 */
using UnityEngine;

public class ReachedFinishLine : MonoBehaviour
{
    public int CurrentLevel = 1;
    private Briveno.LevelResult currentResults;
    public GameObject Fireworks1;
    public GameObject Fireworks2;
    public GameObject Fireworks3;
    public float DelayBetweenFireworks = .5f;
    public Vector3 Fireworks1Offset = new Vector3(-10, 5, 0);
    public Vector3 Fireworks2Offset = new Vector3(0, 10, 0);
    public Vector3 Fireworks3Offset = new Vector3(10, 5, 0);
    private Briveno.LevelRequirement levelRequirements;
    private Briveno.LevelResultsContainer levelResultsContainer;
    private Vector3 runnerPosition;

    private void DisplayResults() 
    {
        HUDManager hudManager = GameObject.FindWithTag("HUD").GetComponent<HUDManager>();
        hudManager.DisplayLevelResults(currentResults,levelRequirements,Briveno.GameSummaryContainer.GetInstance().GameSummaryData);
    }

    private void OnTriggerEnter(Collider col)
    {
        MonsterRunner runner = col.gameObject.GetComponent<MonsterRunner>();
        if(runner != null)
        {
           // Goals are read at indices 0, 1 and 2, so every level's requirement must define at
           // least three; index 2 is the bonus goal.
           bool goal1 = levelRequirements.Goals[0].CheckIfGoalSucceeded(runner);
           bool goal2 = levelRequirements.Goals[1].CheckIfGoalSucceeded(runner);
           bool goalBonus = levelRequirements.Goals[2].CheckIfGoalSucceeded(runner);   
           currentResults = new Briveno.LevelResult(new Briveno.GoalResult(CurrentLevel,0,goal1),
                                                 new Briveno.GoalResult(CurrentLevel,1,goal2),
                                                 new Briveno.GoalResult(CurrentLevel,2,goalBonus));
           // The runner is told whether the level counts as finished: passing any one of the three
           // goals is enough.
           runner.FinishedLevel(goal1 || goal2 || goalBonus);
            // The position is stored now because the fireworks run later through Invoke and are
            // placed relative to where the runner crossed.
            runnerPosition = runner.transform.position;
            // Each passed goal takes the next slot in the schedule. With DelayBetweenFireworks 0.5
            // and goals 0 and 2 passed, fireworks 1 fires at 0 s, fireworks 3 at 0.5 s and the
            // results panel at 1.0 s.
            float delay = 0;
            if(currentResults.GoalResults[0].Passed)
            {
                Invoke("ShowFireworks1",delay);
                delay += DelayBetweenFireworks;
            }
            if(currentResults.GoalResults[1].Passed)
            {
                Invoke("ShowFireworks2",delay);
                delay += DelayBetweenFireworks;
            }
            if(currentResults.GoalResults[2].Passed)
            {
                Invoke("ShowFireworks3",delay);
                delay += DelayBetweenFireworks;
            }
            // The stored results for this level are merged with this run's and written back under
            // CurrentLevel, then saved locally and to the cloud whether or not any goal passed.
            Briveno.LevelResult oldResults = levelResultsContainer.GetLevelResult(CurrentLevel);
            oldResults.MergeResultsWithOther(currentResults);
            levelResultsContainer.LevelResults[CurrentLevel] = oldResults;
            Briveno.LevelResultIo.SaveLevelResultsLocal(levelResultsContainer);
            Briveno.LevelResultIo.SaveLevelResultsToCloud(levelResultsContainer);
            // Only a run that passed at least one goal adds its counts to the game summary totals
            // and submits leaderboard scores.
            if(goal1 || goal2 || goalBonus)
            {
                Briveno.GameSummaryContainer gameSummaryContainer = Briveno.GameSummaryContainer.GetInstance();
                bool newLevelUnlocked = gameSummaryContainer.GameSummaryData.UnlockLevel(CurrentLevel + 1);
                gameSummaryContainer.GameSummaryData.ClearLevel();
                gameSummaryContainer.GameSummaryData.AddCoinsCollected(runner.Coins);
                gameSummaryContainer.GameSummaryData.AddDamage(runner.LivesLost);
                gameSummaryContainer.GameSummaryData.AddEnemiesDestroyed(runner.EnemiesDestroyed);
                gameSummaryContainer.GameSummaryData.AddBossesDestroyed(runner.BossesDestroyed);
                gameSummaryContainer.GameSummaryData.AddPowerUpsUsed(runner.PowerUpsUsed);
                gameSummaryContainer.GameSummaryData.AddPowerUpsWasted(runner.PowerUpsWasted);
                //Save with only local changes just in case google play is not available
                Briveno.GameSummaryIo.SaveGameSummaryLocal(gameSummaryContainer);
                Briveno.GameSummaryIo.SaveGameSummaryToCloud(gameSummaryContainer);
                SubmitToLeaderboards(runner);
            }

            // Invoked after the last scheduled firework slot; delay is 0 when no goal passed, so
            // the panel then appears at once.
            Invoke("DisplayResults",delay);
            TrackResults(runner);
            // Achievements are updated after the summary totals and level results above have
            // changed, so they see this run's numbers.
            AchievementManager.GetInstance().UpdateAchievements(runner,Briveno.GameSummaryContainer.GetInstance().GameSummaryData,levelResultsContainer,true);
        }
    }

    private void ShowFireworks1()
    {
        Instantiate(Fireworks1,runnerPosition + Fireworks1Offset,new Quaternion(0,0,0,0));
    }

    private void ShowFireworks2()
    {
        Instantiate(Fireworks2,runnerPosition+Fireworks2Offset, new Quaternion(0,0,0,0));
    }

    private void ShowFireworks3()
    {
        Instantiate(Fireworks3,runnerPosition+Fireworks3Offset,new Quaternion(0,0,0,0));
    }

    private void Start()
    {
        // CurrentLevel is overwritten with the loaded scene's build index, replacing the Inspector
        // value at runtime. That index keys the requirements, stored results and leaderboard IDs.
        CurrentLevel = Application.loadedLevel;
 levelResultsContainer = Briveno.LevelResultsContainer.GetInstance();
        levelRequirements = Briveno.LevelRequirementFactory.GetLevelRequirements(CurrentLevel);
    }

    /// <summary>
    /// Submits the run's playing time in milliseconds to the level board and the game summary's
    /// running totals to the total boards. Each board ID is chosen by level and board type.
    /// </summary>
    private void SubmitToLeaderboards(MonsterRunner runner)
    {
      
        GooglePlayGameServicesWrapper.Instance().SubmitScore(Briveno.LeaderboardIDsResources.GetLeaderboardId(CurrentLevel,Briveno.LeaderboardIDsResources.LeaderboardType.Level),runner.PlayingTimeInMilliSec);
        
        Briveno.GameSummaryContainer gameSummaryContainer = Briveno.GameSummaryContainer.GetInstance();
        GooglePlayGameServicesWrapper.Instance().SubmitScore(Briveno.LeaderboardIDsResources.GetLeaderboardId(CurrentLevel,Briveno.LeaderboardIDsResources.LeaderboardType.TotalCoinsCollected),gameSummaryContainer.GameSummaryData.TotalCoinsCollected);
        GooglePlayGameServicesWrapper.Instance().SubmitScore(Briveno.LeaderboardIDsResources.GetLeaderboardId(CurrentLevel,Briveno.LeaderboardIDsResources.LeaderboardType.TotalPowerUpsUsed),gameSummaryContainer.GameSummaryData.TotalPowerUpsUsed);
        GooglePlayGameServicesWrapper.Instance().SubmitScore(Briveno.LeaderboardIDsResources.GetLeaderboardId(CurrentLevel,Briveno.LeaderboardIDsResources.LeaderboardType.TotalPowerUpsWasted),gameSummaryContainer.GameSummaryData.TotalPowerUpsWasted);
        GooglePlayGameServicesWrapper.Instance().SubmitScore(Briveno.LeaderboardIDsResources.GetLeaderboardId(CurrentLevel,Briveno.LeaderboardIDsResources.LeaderboardType.TotalEnemiesDestroyed),gameSummaryContainer.GameSummaryData.TotalEnemiesDestroyed);
        GooglePlayGameServicesWrapper.Instance().SubmitScore(Briveno.LeaderboardIDsResources.GetLeaderboardId(CurrentLevel,Briveno.LeaderboardIDsResources.LeaderboardType.TotalLivesLost),gameSummaryContainer.GameSummaryData.TotalDamage);
    }

    /// <summary>
    /// Sends one analytics event per run counter, each labelled with the scene name, plus a timing
    /// hit for playing time. It runs on every finish, whether or not a goal passed.
    /// </summary>
    private void TrackResults(MonsterRunner runner)
    {
      GoogleAnalyticsManager.Instance().SendEvent(Briveno.GACategories.GamePlay,Briveno.GAActions.CollectedCoin,Application.loadedLevelName,runner.Coins);
       GoogleAnalyticsManager.Instance().SendEvent(Briveno.GACategories.GamePlay,Briveno.GAActions.CollectedLife,Application.loadedLevelName,runner.LivesCollected);
       GoogleAnalyticsManager.Instance().SendEvent(Briveno.GACategories.GamePlay,Briveno.GAActions.DestroyedEnemy,Application.loadedLevelName,runner.EnemiesDestroyed);
       GoogleAnalyticsManager.Instance().SendEvent(Briveno.GACategories.GamePlay,Briveno.GAActions.DestroyedBoss,Application.loadedLevelName,runner.BossesDestroyed);
       GoogleAnalyticsManager.Instance().SendEvent(Briveno.GACategories.GamePlay,Briveno.GAActions.LostLife,Application.loadedLevelName,runner.LivesLost);
       GoogleAnalyticsManager.Instance().SendEvent(Briveno.GACategories.GamePlay,Briveno.GAActions.UsedPowerUp,Application.loadedLevelName,runner.PowerUpsUsed);
       GoogleAnalyticsManager.Instance().SendEvent(Briveno.GACategories.GamePlay,Briveno.GAActions.WastedPowerUp,Application.loadedLevelName,runner.PowerUpsWasted);
       GoogleAnalyticsManager.Instance().SendTiming(Briveno.GACategories.GamePlay,runner.PlayingTimeInMilliSec,Briveno.GALabels.PlayingTime,Application.loadedLevelName);
    }

   

}
