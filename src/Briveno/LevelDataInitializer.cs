/*
 * Drives startup loading of saved progress as a chain of asynchronous steps and reports progress
 * to listeners of LoadingEvent. The cloud path loads level results, then the game summary, then
 * achievements. Each step subscribes its handlers to the wrapper's shared events before starting
 * its load. Each handler removes that step's handlers before doing any work. On success, failure
 * or conflict alike, a handler merges with local data, refreshes the matching singleton and starts
 * the next step, so a failed load never stops the chain. The local-only path skips the cloud and
 * reports .2, .6, then 1 with completed set.
 */
using System;

using UnityEngine;


namespace Briveno
{
    public static class LevelDataInitializer
    {
        /// <summary>
        /// Raised with a null sender. The progress values are fractions from .2 up to 1, not
        /// percentages. Only the final call carries completed set to true.
        /// </summary>
        public static event EventHandler<LoadingEventArgs> LoadingEvent;

        /// <summary>
        /// Reports .2 and then starts the cloud load of level results. The rest of the chain runs
        /// from the state-load handlers: .4 and .6 come from the level-result handlers, .8 and .9
        /// from the game-summary handlers, and 1 from the achievement handlers.
        /// </summary>
        public static void InitializeLevels()
        {
            NotifyLoadingEvent(.2f, false);

            // The handlers must be attached before LoadLevelResultsFromCloud is called, or a load
            // that reports back right away would go unhandled and the chain would stall.
            GooglePlayGameServicesWrapper.Instance().StateLoadFailed += HandleLevelStateLoadFailed;
            GooglePlayGameServicesWrapper.Instance().StateLoadSucceeded += HandleLevelStateLoadSucceeded;
            GooglePlayGameServicesWrapper.Instance().StateLoadConflicted += HandleLevelStateLoadConflicted;

            if (Debug.isDebugBuild)
            {
                Debug.Log("Loading Level Results from the cloud");
            }
            LevelResultIo.LoadLevelResultsFromCloud();
        }

        public static void InitializeLevelsLocalOnly()
        {
            NotifyLoadingEvent(.2f, false);

            if (Debug.isDebugBuild)
            {
                Debug.Log("Loading Level Results local only");
            }
            
            // Both singletons are fetched in order, with a progress report between them; nothing
            // here touches the cloud.
            LevelResultsContainer resultsContainer = LevelResultsContainer.GetInstance();

            NotifyLoadingEvent(.6f, false);

            GameSummaryContainer summaryContainer = GameSummaryContainer.GetInstance();

            NotifyLoadingEvent(1f, true);
        }

        /// <summary>
        /// The last step of the cloud chain. Both of its outcomes finish loading with 1 and
        /// completed set, so a listener that waits for completed is released whether achievements
        /// load or not.
        /// </summary>
        private static void ContinueLoadingAchievements()
        {
            GooglePlayGameServicesWrapper.Instance().AchievementLoadFailed += HandleAchievementLoadFailed;
            GooglePlayGameServicesWrapper.Instance().AchievementLoadSucceeded += HandleAchievementLoadSucceeded;
            if (Debug.isDebugBuild)
            {
                Debug.Log("Loading Achievements");
            }
            GooglePlayGameServicesWrapper.Instance().LoadAchievements();
        }

        private static void HandleAchievementLoadSucceeded(object sender, EventArgs e)
        {
            GooglePlayGameServicesWrapper.Instance().AchievementLoadFailed -= HandleAchievementLoadFailed;
            GooglePlayGameServicesWrapper.Instance().AchievementLoadSucceeded -= HandleAchievementLoadSucceeded;

            if (Debug.isDebugBuild)
            {
                Debug.Log("Loading Achievements succeeded");
            }
            // Reads the achievement data and then closes it, in that order, before reporting
            // completion.
            GooglePlayGameServicesWrapper.Instance().GetAchievementData();
            GooglePlayGameServicesWrapper.Instance().CloseAchievementData();

            NotifyLoadingEvent(1f, true);
        }

        private static void HandleAchievementLoadFailed(object sender, EventArgs e)
        {
            GooglePlayGameServicesWrapper.Instance().AchievementLoadFailed -= HandleAchievementLoadFailed;
            GooglePlayGameServicesWrapper.Instance().AchievementLoadSucceeded -= HandleAchievementLoadSucceeded;

            if (Debug.isDebugBuild)
            {
                Debug.Log("Loading Achievements failed");
            }

            NotifyLoadingEvent(1f, true);
        }

        /// <summary>
        /// The game-summary step reuses the same StateLoad events as the level step. It is safe
        /// only because the level handlers have already removed themselves; otherwise the summary
        /// load's outcome would also rerun a level handler.
        /// </summary>
        private static void ContinueLoadingGameSummary()
        {
            GooglePlayGameServicesWrapper.Instance().StateLoadFailed += HandleGameSummaryStateLoadFailed;
            GooglePlayGameServicesWrapper.Instance().StateLoadSucceeded += HandleGameSummaryStateLoadSucceeded;
            GooglePlayGameServicesWrapper.Instance().StateLoadConflicted += HandleGameSummaryStateLoadConflicted;

            if (Debug.isDebugBuild)
            {
                Debug.Log("Loading Game Summary from the cloud");
            }
            GameSummaryIo.LoadGameSummaryFromCloud();
        }
        /// <summary>
        /// Resolves a cloud conflict in two merges. The conflicting cloud copy is merged with the
        /// current cloud copy first, and local data is then merged into that result. The final
        /// container is handed to ResolveConflict together with the resolve string taken from the
        /// event.
        /// </summary>
        private static void HandleGameSummaryStateLoadConflicted(object sender, ResolveConflictEventArgs e)
        {
            NotifyLoadingEvent(.8f, false);

            if (Debug.isDebugBuild)
            {
                Debug.Log("Loading Game Summary from the cloud conflicted");
            }
            
            GooglePlayGameServicesWrapper.Instance().StateLoadFailed -= HandleGameSummaryStateLoadFailed;
            GooglePlayGameServicesWrapper.Instance().StateLoadSucceeded -= HandleGameSummaryStateLoadSucceeded;
            GooglePlayGameServicesWrapper.Instance().StateLoadConflicted -= HandleGameSummaryStateLoadConflicted;
            
            GameSummaryContainer localContainer = GameSummaryIo.LoadGameSummaryLocal();
            GameSummaryContainer cloudContainer = GameSummaryIo.GetGameSummaryFromCloud();
            GameSummaryContainer conflictContainer = GameSummaryIo.GetConflictGameSummaryFromCloud();

            GameSummaryContainer mergedCloudContainer = GameSummaryContainer.MergeResults(conflictContainer, cloudContainer);
            GameSummaryContainer finalMergeContainer = GameSummaryContainer.MergeResults(localContainer, mergedCloudContainer);

            GameSummaryIo.ResolveConflict(finalMergeContainer, e.ResolveString);

            if (Debug.isDebugBuild)
            {
                Debug.Log("Game Summary merged");
            }

            // The singleton is refreshed after the stored data changes, so later GetInstance
            // callers see the merged summary.
            GameSummaryContainer.RefreshInstance();
            NotifyLoadingEvent(.9f, false);
            ContinueLoadingAchievements();
        }

        private static void HandleGameSummaryStateLoadFailed(object sender, EventArgs e)
        {
            NotifyLoadingEvent(.8f, false);
            if (Debug.isDebugBuild)
            {
                Debug.LogError("Loading GameSummary from the cloud failed");
            }
            GooglePlayGameServicesWrapper.Instance().StateLoadFailed -= HandleGameSummaryStateLoadFailed;
            GooglePlayGameServicesWrapper.Instance().StateLoadSucceeded -= HandleGameSummaryStateLoadSucceeded;
            GooglePlayGameServicesWrapper.Instance().StateLoadConflicted -= HandleGameSummaryStateLoadConflicted;

            // With the cloud unavailable, the local summary is passed as both arguments, so the
            // merged and saved result comes from local data alone.
            GameSummaryContainer localGameSummaryContainer = GameSummaryIo.LoadGameSummaryLocal();

            GameSummaryContainer finalGameSummary = GameSummaryIo.MergeAndSaveGameSummary(localGameSummaryContainer, localGameSummaryContainer);

            if (Debug.isDebugBuild)
            {
                Debug.LogError("Saved local to cloud");
            }

            GameSummaryContainer.RefreshInstance();

            NotifyLoadingEvent(.9f, false);

            ContinueLoadingAchievements();
        }

        /// <summary>
        /// Merges the local and cloud summaries and saves the result. Debug builds then log each
        /// field for local, remote and merged, which lets the outcome of the merge be checked field
        /// by field.
        /// </summary>
        private static void HandleGameSummaryStateLoadSucceeded(object sender, EventArgs e)
        {
            NotifyLoadingEvent(.8f, false);
            if (Debug.isDebugBuild)
            {
                Debug.Log("Loading Game Summary from the cloud succeeded");
            }
            GooglePlayGameServicesWrapper.Instance().StateLoadFailed -= HandleGameSummaryStateLoadFailed;
            GooglePlayGameServicesWrapper.Instance().StateLoadSucceeded -= HandleGameSummaryStateLoadSucceeded;
            GooglePlayGameServicesWrapper.Instance().StateLoadConflicted -= HandleGameSummaryStateLoadConflicted;

            GameSummaryContainer localGameSummaryContainer = GameSummaryIo.LoadGameSummaryLocal();
            GameSummaryContainer cloudGameSummaryContainer = GameSummaryIo.GetGameSummaryFromCloud();

            GameSummaryContainer finalGameSummary = GameSummaryIo.MergeAndSaveGameSummary(localGameSummaryContainer, cloudGameSummaryContainer);

            if (Debug.isDebugBuild)
            {
                Debug.Log("Local highest level: " + localGameSummaryContainer.GameSummaryData.HighestLevelUnlocked);
                Debug.Log("Remote highest level: " + cloudGameSummaryContainer.GameSummaryData.HighestLevelUnlocked);
                Debug.Log("Merged highest level: " + finalGameSummary.GameSummaryData.HighestLevelUnlocked);

                Debug.Log("Local coins: " + localGameSummaryContainer.GameSummaryData.TotalCoinsCollected);
                Debug.Log("Remote coins: " + cloudGameSummaryContainer.GameSummaryData.TotalCoinsCollected);
                Debug.Log("Merged coins: " + finalGameSummary.GameSummaryData.TotalCoinsCollected);

                Debug.Log("Local damage: " + localGameSummaryContainer.GameSummaryData.TotalDamage);
                Debug.Log("Remote damage: " + cloudGameSummaryContainer.GameSummaryData.TotalDamage);
                Debug.Log("Merged damage: " + finalGameSummary.GameSummaryData.TotalDamage);

                Debug.Log("Local bosses: " + localGameSummaryContainer.GameSummaryData.TotalBossesDestroyed);
                Debug.Log("Remote bosses: " + cloudGameSummaryContainer.GameSummaryData.TotalBossesDestroyed);
                Debug.Log("Merged bosses: " + finalGameSummary.GameSummaryData.TotalBossesDestroyed);

                Debug.Log("Local level retried: " + localGameSummaryContainer.GameSummaryData.LevelRetried);
                Debug.Log("Remote level retried: " + cloudGameSummaryContainer.GameSummaryData.LevelRetried);
                Debug.Log("Merged level retried: " + finalGameSummary.GameSummaryData.LevelRetried);

                Debug.Log("Local times retried: " + localGameSummaryContainer.GameSummaryData.TimesLevelRetried);
                Debug.Log("Remote times retried: " + cloudGameSummaryContainer.GameSummaryData.TimesLevelRetried);
                Debug.Log("Merged times retried: " + finalGameSummary.GameSummaryData.TimesLevelRetried);

                Debug.Log("Game Summary merged");
            }
            GameSummaryContainer.RefreshInstance();
            NotifyLoadingEvent(.9f, false);
            ContinueLoadingAchievements();
        }

        /// <summary>
        /// Follows the same two-stage merge as the game-summary conflict, but for level results:
        /// the conflict copy is merged with the cloud copy, and then local data is merged in.
        /// </summary>
        private static void HandleLevelStateLoadConflicted(object sender, ResolveConflictEventArgs e)
        {
            NotifyLoadingEvent(.4f, false);
            if (Debug.isDebugBuild)
            {
                Debug.Log("Loading Level Results from the cloud conflicted");
            }
            // All three level handlers are removed before ContinueLoadingGameSummary attaches its
            // own to the same events.
            GooglePlayGameServicesWrapper.Instance().StateLoadFailed -= HandleLevelStateLoadFailed;
            GooglePlayGameServicesWrapper.Instance().StateLoadSucceeded -= HandleLevelStateLoadSucceeded;
            GooglePlayGameServicesWrapper.Instance().StateLoadConflicted -= HandleLevelStateLoadConflicted;

            LevelResultsContainer localResultsContainer = LevelResultIo.LoadLevelResultsLocal();
            LevelResultsContainer cloudResultsContainer = LevelResultIo.GetLevelResultsFromCloud();
            LevelResultsContainer conflictResultsContainer = LevelResultIo.GetConflictLevelResultsFromCloud();

            LevelResultsContainer mergedCloudContainer = LevelResultsContainer.MergeResults(conflictResultsContainer, cloudResultsContainer);
            LevelResultsContainer finalMergeContainer = LevelResultsContainer.MergeResults(localResultsContainer, mergedCloudContainer);

            LevelResultIo.ResolveConflict(finalMergeContainer, e.ResolveString);

            if (Debug.isDebugBuild)
            {
                Debug.Log("Level Results merged");
            }

            // LevelSelectDecorator instances listen for LevelResultsRefreshed, so level tiles can
            // redraw once the merged results are in place.
            LevelResultsContainer.RefreshInstance();
            NotifyLoadingEvent(.6f, false);
            ContinueLoadingGameSummary();
        }

        private static void HandleLevelStateLoadFailed(object sender, EventArgs e)
        {
            NotifyLoadingEvent(.4f, false);
            if (Debug.isDebugBuild)
            {
                Debug.LogError("Loading Level Results from the cloud failed");
            }
            GooglePlayGameServicesWrapper.Instance().StateLoadFailed -= HandleLevelStateLoadFailed;
            GooglePlayGameServicesWrapper.Instance().StateLoadSucceeded -= HandleLevelStateLoadSucceeded;
            GooglePlayGameServicesWrapper.Instance().StateLoadConflicted -= HandleLevelStateLoadConflicted;

            // The local results are passed as both sides of the merge, so the saved results come
            // from local data alone.
            LevelResultsContainer localResultsContainer = LevelResultIo.LoadLevelResultsLocal();

            LevelResultsContainer finalResults = LevelResultIo.MergeAndSaveLevelResults(localResultsContainer, localResultsContainer);

            if (Debug.isDebugBuild)
            {
                Debug.LogError("Saved local to cloud");
            }

            LevelResultsContainer.RefreshInstance();

            NotifyLoadingEvent(.6f, false);

            ContinueLoadingGameSummary();
        }

        private static void HandleLevelStateLoadSucceeded(object sender, EventArgs e)
        {
            NotifyLoadingEvent(.4f, false);
            if (Debug.isDebugBuild)
            {
                Debug.Log("Loading Level Results from the cloud succeeded");
            }
            GooglePlayGameServicesWrapper.Instance().StateLoadFailed -= HandleLevelStateLoadFailed;
            GooglePlayGameServicesWrapper.Instance().StateLoadSucceeded -= HandleLevelStateLoadSucceeded;
            GooglePlayGameServicesWrapper.Instance().StateLoadConflicted -= HandleLevelStateLoadConflicted;

            LevelResultsContainer localResultsContainer = LevelResultIo.LoadLevelResultsLocal();
            LevelResultsContainer cloudResultsContainer = LevelResultIo.GetLevelResultsFromCloud();

            LevelResultsContainer finalResults = LevelResultIo.MergeAndSaveLevelResults(localResultsContainer, cloudResultsContainer);

            if (Debug.isDebugBuild)
            {
                Debug.Log("Level Results merged");
            }

            LevelResultsContainer.RefreshInstance();

            NotifyLoadingEvent(.6f, false);

            ContinueLoadingGameSummary();
        }

        private static void NotifyLoadingEvent(float progressPercentage, bool completed)
        {
            // The null check guards against calling an event that has no subscribers, which would
            // throw a NullReferenceException.
            if (LoadingEvent != null)
            {
                LoadingEvent(null, new LoadingEventArgs(progressPercentage, completed));
            }
        }
    }
}
