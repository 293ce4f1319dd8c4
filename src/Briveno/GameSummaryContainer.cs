/*
 * Wraps one GameSummaryData so it can be turned into bytes and back with BinaryFormatter. A shared
 * instance comes from GameSummaryIo.LoadGameSummaryLocal on the first GetInstance and is replaced
 * whenever RefreshInstance runs; MergeResults builds a fresh container from two others and leaves
 * both inputs as they are.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace Briveno
{
    public class GameSummaryContainer
    {
        /// <summary>
        /// Null until the first GetInstance or RefreshInstance call.
        /// </summary>
        private static GameSummaryContainer Instance;

        public GameSummaryData GameSummaryData { get; set; }

        public GameSummaryContainer()
        {
            // A new container starts from a default GameSummaryData, where HighestLevelUnlocked is
            // 1.
            this.GameSummaryData = new GameSummaryData();
        }

        /// <summary>
        /// Loads only while the field is null, so a load that returns null is tried again on the
        /// next call.
        /// </summary>
        public static GameSummaryContainer GetInstance()
        {
            if (Instance == null)
            {
                Instance = GameSummaryIo.LoadGameSummaryLocal();
            }
            return Instance;
        }

        /// <summary>
        /// Keeps the larger of each figure. The retried level and its count come together from the
        /// copy with more retries.
        /// </summary>
        public static GameSummaryContainer MergeResults(GameSummaryContainer summary1, GameSummaryContainer summary2)
        {
            GameSummaryData data1 = summary1.GameSummaryData;
            GameSummaryData data2 = summary2.GameSummaryData;
            // On a tie the first copy wins. For example, level 4 retried 2 times against level 6
            // retried 5 times gives level 6 with 5.
            GameSummaryData retried = data1.TimesLevelRetried >= data2.TimesLevelRetried ? data1 : data2;

            GameSummaryContainer summary = new GameSummaryContainer();
            summary.GameSummaryData.HighestLevelUnlocked = Math.Max(data1.HighestLevelUnlocked, data2.HighestLevelUnlocked);
            summary.GameSummaryData.LevelsGivenUp = Math.Max(data1.LevelsGivenUp, data2.LevelsGivenUp);
            summary.GameSummaryData.TotalBossesDestroyed = Math.Max(data1.TotalBossesDestroyed, data2.TotalBossesDestroyed);
            summary.GameSummaryData.TotalCoinsCollected = Math.Max(data1.TotalCoinsCollected, data2.TotalCoinsCollected);
            summary.GameSummaryData.TotalDamage = Math.Max(data1.TotalDamage, data2.TotalDamage);
            summary.GameSummaryData.TotalEnemiesDestroyed = Math.Max(data1.TotalEnemiesDestroyed, data2.TotalEnemiesDestroyed);
            summary.GameSummaryData.TotalPowerUpsUsed = Math.Max(data1.TotalPowerUpsUsed, data2.TotalPowerUpsUsed);
            summary.GameSummaryData.TotalPowerUpsWasted = Math.Max(data1.TotalPowerUpsWasted, data2.TotalPowerUpsWasted);
            summary.GameSummaryData.LevelRetried = retried.LevelRetried;
            summary.GameSummaryData.TimesLevelRetried = retried.TimesLevelRetried;

            return summary;
        }

        public static void RefreshInstance()
        {
            Instance = GameSummaryIo.LoadGameSummaryLocal();
        }

        /// <summary>
        /// Replaces the whole data object; the stream must hold a serialized GameSummaryData, or
        /// the cast throws.
        /// </summary>
        public void FromBytes(Byte[] data)
        {
            using (MemoryStream memoryStream = new MemoryStream(data))
            {
                BinaryFormatter formatter = new BinaryFormatter();
                this.GameSummaryData = (GameSummaryData)formatter.Deserialize(memoryStream);
            }
        }

        public byte[] GetBytes()
        {
            using (MemoryStream memoryStream = new MemoryStream())
            {
                BinaryFormatter formatter = new BinaryFormatter();
                formatter.Serialize(memoryStream, this.GameSummaryData);
                // The array is copied out before the using block disposes the stream.
                return memoryStream.ToArray();
            }
        }
    }
}
