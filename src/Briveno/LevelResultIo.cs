/*
 * Moves a LevelResultsContainer between a local file and a cloud state slot held by
 * GooglePlayGameServicesWrapper, with the same layout and flow as GameSummaryIo but its own file
 * and key. LoadLevelResultsFromCloud starts a cloud load, and GetLevelResultsFromCloud and
 * GetConflictLevelResultsFromCloud then read what the wrapper returns for the slot.
 * LevelResultsContainer builds its shared instance from LoadLevelResultsLocal and saves new levels
 * through SaveLevelResultsLocal. The get, local-load and save methods log failures instead of
 * throwing.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

namespace Briveno
{
    public static class LevelResultIo
    {

        /// <summary>
        /// Local results file; GameSummaryIo uses a different file, so the two never collide.
        /// </summary>
        private static string Filepath = Application.persistentDataPath + "/0.bin";
        /// <summary>
        /// Cloud slot key for results; GameSummaryIo uses a different key.
        /// </summary>
        private static int StateKey = 0;

        /// <summary>
        /// Returns a new container from the wrapper's data for the slot; null data or any exception
        /// is logged and the container comes back empty.
        /// </summary>
        public static LevelResultsContainer GetLevelResultsFromCloud()
        {
            LevelResultsContainer container = new LevelResultsContainer();

            try
            {
                byte[] data = GooglePlayGameServicesWrapper.Instance().GetKeyLoadedData(StateKey);

                if (data != null)
                {
                    container.FromBytes(data);

                    if (Debug.isDebugBuild)
                    {
                        Debug.Log("Getting level results from the cloud successful.");
                    }
                }
                else
                {
                    Debug.LogError("Getting level results from the cloud failed.  Cloud has no data.");
                }
            }
            catch (Exception e)
            {
                Debug.LogError("Getting level results from the cloud failed: " + e.Message);
                // Logs every nested cause, outermost first.
                for (Exception inner = e.InnerException; inner != null; inner = inner.InnerException)
                {
                    Debug.LogError("Getting level results from the cloud failed inner exception: " + inner.Message);
                }
            }

            return container;
        }

        /// <summary>
        /// Reads the conflicting copy the wrapper holds for the slot, with the same
        /// empty-on-failure result as GetLevelResultsFromCloud.
        /// </summary>
        public static LevelResultsContainer GetConflictLevelResultsFromCloud()
        {
            LevelResultsContainer container = new LevelResultsContainer();

            try
            {
                byte[] data = GooglePlayGameServicesWrapper.Instance().GetConflictedKeyLoadedData(StateKey);

                if (data != null)
                {
                    container.FromBytes(data);
                    if (Debug.isDebugBuild)
                    {
                        Debug.Log("Getting conflict level results from the cloud successful.");
                    }
                }
                else
                {
                    Debug.LogError("Getting conflict level results from the cloud failed.  Cloud has no data.");
                }
            }
            catch (Exception e)
            {
                Debug.LogError("Getting conflict level results from the cloud failed: " + e.Message);
                for (Exception inner = e.InnerException; inner != null; inner = inner.InnerException)
                {
                    Debug.LogError("Getting conflict level results from the cloud failed inner exception: " + inner.Message);
                }
            }

            return container;
        }

        /// <summary>
        /// No try here: an exception from LoadFromCloud reaches the caller. Nothing is returned;
        /// the loaded data is read through the Get methods.
        /// </summary>
        public static void LoadLevelResultsFromCloud()
        {
            GooglePlayGameServicesWrapper.Instance().LoadFromCloud(StateKey);
            if (Debug.isDebugBuild)
            {
                Debug.Log("Loading level results from the cloud.");
            }
        }

        /// <summary>
        /// Reads the local file into a new container; a missing file is first created holding the
        /// empty container, and a file with no text gives an empty container without being
        /// rewritten.
        /// </summary>
        public static LevelResultsContainer LoadLevelResultsLocal()
        {
            LevelResultsContainer container = new LevelResultsContainer();

            try
            {
                if (File.Exists(Filepath))
                {
                    using (StreamReader reader = new StreamReader(Filepath))
                    {
                        string data = reader.ReadToEnd();

                        if (!String.IsNullOrEmpty(data))
                        {
                            BinaryFormatter formatter = new BinaryFormatter();

                            // Undoes the two layers SaveLevelResultsLocal writes: Base64 text,
                            // then a BinaryFormatter stream holding the GetBytes array.
                            using (MemoryStream memoryStream = new MemoryStream(Convert.FromBase64String(data)))
                            {
                                memoryStream.Position = 0;

                                // Anything other than a byte array makes the cast null, leaving
                                // the container empty.
                                byte[] resultsData = formatter.Deserialize(memoryStream) as byte[];
                                if (resultsData != null)
                                {
                                    container.FromBytes(resultsData);
                                }

                                memoryStream.Close();
                            }
                        }

                        reader.Close();
                    }
                }
                else
                {
                    SaveLevelResultsLocal(container);
                }
            }
            catch (Exception e)
            {
                Debug.LogError("Loading local level results failed: " + e.Message);
                // A file that fails to read is kept, so a passing fault loses no stored progress.
                if (!File.Exists(Filepath))
                {
                    SaveLevelResultsLocal(container);
                }
            }
            return container;
        }

        /// <summary>
        /// Merges with LevelResultsContainer.MergeResults, saves locally and then to the cloud, and
        /// returns the merge. MergeResults updates local's LevelResult objects in place, so local
        /// shows the merged flags afterward.
        /// </summary>
        public static LevelResultsContainer MergeAndSaveLevelResults(LevelResultsContainer local, LevelResultsContainer remote)
        {
            LevelResultsContainer container = LevelResultsContainer.MergeResults(local, remote);
            SaveLevelResultsLocal(container);
            SaveLevelResultsToCloud(container);
            return container;
        }

        /// <summary>
        /// Saves the chosen results locally first, then resolves the cloud slot with the caller's
        /// version string.
        /// </summary>
        public static void ResolveConflict(LevelResultsContainer resolved, String resolveVersion)
        {        
            SaveLevelResultsLocal(resolved);
            ResolveConflictResultsToCloud(resolved, resolveVersion);
        }

        public static void ResolveConflictResultsToCloud(LevelResultsContainer container, String resolveVersion)
        {
            // GetBytes is unguarded; only the wrapper call's exception is logged.
            byte[] data = container.GetBytes();

            try
            {
                GooglePlayGameServicesWrapper.Instance().ResolveState(StateKey, resolveVersion, data);
                if (Debug.isDebugBuild)
                {
                    Debug.Log("Resolving conflict level results to the cloud successful");
                }
            }
            catch (Exception e)
            {
                Debug.LogError("Resolving conflict level results to the cloud failed: " + e.Message);
            }
        }

        /// <summary>
        /// Writes the format LoadLevelResultsLocal reads: the GetBytes array serialized with
        /// BinaryFormatter, stored as Base64 text. File.CreateText replaces the old file.
        /// </summary>
        public static void SaveLevelResultsLocal(LevelResultsContainer container)
        {
            byte[] data = container.GetBytes();

            try
            {
                using (StreamWriter write = File.CreateText(Filepath))
                {
                    using (MemoryStream memStream = new MemoryStream())
                    {
                        BinaryFormatter bformatter = new BinaryFormatter();

                        bformatter.Serialize(memStream, data);
                        write.Write(Convert.ToBase64String(memStream.GetBuffer()));

                        memStream.Close();
                    }
                    write.Close();
                }
            }
            catch (Exception e)
            {
                Debug.LogError("Saving local level results failed: " + e.Message);
            }
        }

        /// <summary>
        /// Sends the GetBytes array to the slot; a wrapper exception is logged, one from GetBytes
        /// is not caught.
        /// </summary>
        public static void SaveLevelResultsToCloud(LevelResultsContainer container)
        {
            byte[] data = container.GetBytes();

            try
            {
                GooglePlayGameServicesWrapper.Instance().SaveToCloud(StateKey, data);
                if (Debug.isDebugBuild)
                {
                    Debug.Log("Saving local level results to the cloud successful");
                }
            }
            catch (Exception e)
            {
                Debug.LogError("Saving local level results to the cloud failed: " + e.Message);
            }

        }
    }
}
