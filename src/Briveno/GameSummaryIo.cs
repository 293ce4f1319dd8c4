/*
 * Keeps the game summary in two stores, a local file and a cloud state slot reached through
 * GooglePlayGameServicesWrapper, and moves a GameSummaryContainer between them as the bytes from
 * its GetBytes and FromBytes. Reading the cloud takes two steps: LoadGameSummaryFromCloud only
 * asks the wrapper to load the slot, and the Get methods then read back what the wrapper holds for
 * it, either the plain copy or the conflicting one. MergeAndSaveGameSummary and ResolveConflict
 * write one result to both stores, local first. The get, local-load and save methods log and
 * swallow file and wrapper failures, so callers get an empty container or simply carry on.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

namespace Briveno
{
    public static class GameSummaryIo
    {

        /// <summary>
        /// Local file for the summary; LevelResultIo writes a different file in the same folder, so
        /// the two stores never overwrite each other.
        /// </summary>
        private static string Filepath = Application.persistentDataPath + "/1.bin";
        /// <summary>
        /// Cloud slot key passed to every wrapper call here; LevelResultIo uses a different key,
        /// and the two must stay distinct.
        /// </summary>
        private static int StateKey = 1;

        /// <summary>
        /// Returns a new container filled from the wrapper's data for this slot. When that data is
        /// null, or the read or FromBytes throws, the error is logged and the container comes back
        /// empty, so callers see no exception.
        /// </summary>
        public static GameSummaryContainer GetGameSummaryFromCloud()
        {
            GameSummaryContainer container = new GameSummaryContainer();

            try
            {
                byte[] data = GooglePlayGameServicesWrapper.Instance().GetKeyLoadedData(StateKey);

                if (data != null)
                {
                    container.FromBytes(data);

                    if (Debug.isDebugBuild)
                    {
                        Debug.Log("Getting game summary from the cloud successful.");
                    }
                }
                else
                {
                    Debug.LogError("Getting game summary from the cloud failed.  Cloud has no data.");
                }
            }
            catch (Exception e)
            {
                Debug.LogError("Getting game summary from the cloud failed: " + e.Message);

                // Logs each nested cause in turn, outermost first, until the chain ends.
                for (Exception inner = e.InnerException;
                     inner != null;
                     inner = inner.InnerException)
                {
                    Debug.LogError("Getting game summary from the cloud failed inner exception: " + inner.Message);
                }
            }

            return container;
        }

        /// <summary>
        /// Same as GetGameSummaryFromCloud, but reads the conflicting copy the wrapper holds for
        /// the slot, the other side to weigh when resolving a conflict.
        /// </summary>
        public static GameSummaryContainer GetConflictGameSummaryFromCloud()
        {
            GameSummaryContainer container = new GameSummaryContainer();

            try
            {
                byte[] data = GooglePlayGameServicesWrapper.Instance().GetConflictedKeyLoadedData(StateKey);

                if (data != null)
                {
                    container.FromBytes(data);
                    if (Debug.isDebugBuild)
                    {
                        Debug.Log("Getting conflict game summary from the cloud successful.");
                    }
                }
                else
                {
                    Debug.LogError("Getting conflict game summary from the cloud failed.  Cloud has no data.");
                }
            }
            catch (Exception e)
            {
                Debug.LogError("Getting conflict game summary from the cloud failed: " + e.Message);

                for (Exception inner = e.InnerException;
                     inner != null;
                     inner = inner.InnerException)
                {
                    Debug.LogError("Getting conflict game summary from the cloud failed inner exception: " + inner.Message);
                }
            }

            return container;
        }

        /// <summary>
        /// Unlike the other cloud calls this one has no try, so an exception from LoadFromCloud
        /// reaches the caller; nothing is returned, and the data is read later through the Get
        /// methods.
        /// </summary>
        public static void LoadGameSummaryFromCloud()
        {
            GooglePlayGameServicesWrapper.Instance().LoadFromCloud(StateKey);
            if (Debug.isDebugBuild)
            {
                Debug.Log("Loading game summary from the cloud.");
            }
        }

        /// <summary>
        /// Reads the local file into a new container. A missing file is created holding the empty
        /// container, so the next load finds it; a file with no text leaves the container empty and
        /// is not rewritten.
        /// </summary>
        public static GameSummaryContainer LoadGameSummaryLocal()
        {
            GameSummaryContainer container = new GameSummaryContainer();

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

                            // The file holds Base64 text; decoding it gives a BinaryFormatter
                            // stream whose single object is the byte array from GetBytes, so two
                            // layers are undone before FromBytes.
                            using (MemoryStream memoryStream = new MemoryStream(Convert.FromBase64String(data)))
                            {
                                memoryStream.Position = 0;

                                // If the stream holds anything other than a byte array, the cast
                                // gives null and the container stays empty.
                                byte[] summaryData = formatter.Deserialize(memoryStream) as byte[];
                                if (summaryData != null)
                                {
                                    container.FromBytes(summaryData);
                                }

                                memoryStream.Close();
                            }
                        }

                        reader.Close();
                    }
                }
                else
                {
                    SaveGameSummaryLocal(container);
                }
            }
            catch (Exception e)
            {
                Debug.LogError("Loading local game summary failed: " + e.Message);
                // A file that fails to read is kept, so a passing fault loses no stored progress.
                if (!File.Exists(Filepath))
                {
                    SaveGameSummaryLocal(container);
                }
            }
            return container;
        }

        /// <summary>
        /// Merges the two copies through GameSummaryContainer.MergeResults, writes the result
        /// locally and then to the cloud, and returns it; a failing write is only logged, so the
        /// returned value does not prove either store was updated.
        /// </summary>
        public static GameSummaryContainer MergeAndSaveGameSummary(GameSummaryContainer local, GameSummaryContainer remote)
        {
            GameSummaryContainer container = GameSummaryContainer.MergeResults(local, remote);
            GameSummaryIo.SaveGameSummaryLocal(container);
            GameSummaryIo.SaveGameSummaryToCloud(container);
            return container;
        }

        /// <summary>
        /// Writes the chosen summary locally, then hands it to the cloud together with the caller's
        /// version string.
        /// </summary>
        public static void ResolveConflict(GameSummaryContainer resolved, String resolveVersion)
        {
            GameSummaryIo.SaveGameSummaryLocal(resolved);
            GameSummaryIo.ResolveConflictGameSummaryToCloud(resolved, resolveVersion);
        }

        public static void ResolveConflictGameSummaryToCloud(GameSummaryContainer container, String resolveVersion)
        {
            // GetBytes runs outside the try, so an exception from it reaches the caller, while
            // wrapper errors are only logged.
            byte[] data = container.GetBytes();

            try
            {
                GooglePlayGameServicesWrapper.Instance().ResolveState(StateKey, resolveVersion, data);
                if (Debug.isDebugBuild)
                {
                    Debug.Log("Resolving conflict game summary to the cloud successful");
                }
            }
            catch (Exception e)
            {
                Debug.LogError("Resolving conflict game summary to the cloud failed: " + e.Message);
            }
        }

        /// <summary>
        /// Writes the exact format LoadGameSummaryLocal reads: the byte array is serialized with
        /// BinaryFormatter and the stream's buffer is stored as Base64 text. File.CreateText
        /// replaces any existing file.
        /// </summary>
        public static void SaveGameSummaryLocal(GameSummaryContainer container)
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
                Debug.LogError("Saving local game summary failed: " + e.Message);
            }
        }

        public static void SaveGameSummaryToCloud(GameSummaryContainer container)
        {
            // As in the conflict path, only the wrapper call is guarded; an exception from
            // GetBytes is not caught.
            byte[] data = container.GetBytes();

            try
            {
                GooglePlayGameServicesWrapper.Instance().SaveToCloud(StateKey, data);
                if (Debug.isDebugBuild)
                {
                    Debug.Log("Saving local game summary to the cloud successful");
                }
            }
            catch (Exception e)
            {
                Debug.LogError("Saving local game summary to the cloud failed: " + e.Message);
            }
        }

    }
}
