/*
 * Maps level numbers to their LevelResult and keeps one shared instance, loaded from the local
 * file on first use by GetInstance. RefreshInstance reloads that instance and raises
 * LevelResultsRefreshed. FromBytes and GetBytes convert the dictionary for LevelResultIo,
 * MergeResults joins two copies, and the star methods count passed goals per stage or in total.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace Briveno
{
    public class LevelResultsContainer
    {
		/// <summary>
		/// Sets how many consecutive levels make up one stage in GetStarsInStage.
		/// </summary>
		public const int LevelsPerStage = 5;
		public const int StarsPerLevel = 3;
		/// <summary>
		/// Shared container; null until GetInstance or RefreshInstance loads it.
		/// </summary>
		private static LevelResultsContainer Instance;	

        /// <summary>
        /// Raised after RefreshInstance replaces the shared container, with a null sender.
        /// </summary>
        public static event EventHandler<EventArgs> LevelResultsRefreshed;

        public Dictionary<int, LevelResult> LevelResults { get; set; }

        public LevelResultsContainer()
        {
            this.LevelResults = new Dictionary<int, LevelResult>();
        }

		public static LevelResultsContainer GetInstance()
		{
			if(Instance == null)
			{
				Instance = LevelResultIo.LoadLevelResultsLocal();
			}
			return Instance;
		}

        /// <summary>
        /// Copies results1's entries, then for each level in results2 ors its flags into the
        /// existing entry or adds results2's entry. Example: {1: [T,F,F]} with {1: [F,T,F], 2:
        /// [T,T,T]} gives {1: [T,T,F], 2: [T,T,T]}. The LevelResult objects are shared, not copied,
        /// so results1's level 1 object itself now reads [T,T,F].
        /// </summary>
        public static LevelResultsContainer MergeResults(LevelResultsContainer results1, LevelResultsContainer results2)
        {
            LevelResultsContainer results = new LevelResultsContainer();

            foreach (KeyValuePair<int, LevelResult> pair in results1.LevelResults)
            {
                results.LevelResults[pair.Key] = pair.Value;
            }

            foreach (KeyValuePair<int, LevelResult> pair in results2.LevelResults)
            {
                if (results.LevelResults.ContainsKey(pair.Key))
                {
                    results.LevelResults[pair.Key].MergeResultsWithOther(pair.Value);
                }
                else
                {
                    results.LevelResults[pair.Key] = pair.Value;
                }
            }

            return results;
        }

		public static void RefreshInstance()
		{
			Instance = LevelResultIo.LoadLevelResultsLocal();
			NotifyLevelResultsRefreshed();
		}

        /// <summary>
        /// Replaces the whole dictionary with the one deserialized from data, which must be
        /// GetBytes output.
        /// </summary>
        public void FromBytes(Byte[] data)
        {
            using (MemoryStream memoryStream = new MemoryStream())
            {
                memoryStream.Write(data, 0, data.Length);
                memoryStream.Position = 0;
                BinaryFormatter formatter = new BinaryFormatter();
                this.LevelResults = (Dictionary<int, LevelResult>)formatter.Deserialize(memoryStream);
            }
        }

        public byte[] GetBytes()
        {
            byte[] data;

            using (MemoryStream memoryStream = new MemoryStream())
            {
                BinaryFormatter formatter = new BinaryFormatter();
                formatter.Serialize(memoryStream, this.LevelResults);
                // Rewinds after writing so Read copies from the start; the array is sized to the
                // stream's length.
                memoryStream.Position = 0;
                data = new byte[memoryStream.Length];
                memoryStream.Read(data, 0, data.Length);
            }

            return data;
        }

        /// <summary>
        /// Looking up a missing level throws; the catch stores a new all-failed result for it and
        /// saves the file, so later calls find it. Any other exception takes the same path.
        /// </summary>
        public LevelResult GetLevelResult(int level)
        {
			LevelResult result = null;

			try
			{
				result = LevelResults[level];
			}
			catch(Exception)
			{
				result = new LevelResult(level);
				LevelResults[level] = result;
                LevelResultIo.SaveLevelResultsLocal(this);
			}

			return result;
        }

		public int GetStarsInStage(int stage)
		{
			int stars = 0;
			// Stage 2 starts at level (2 - 1) * 5 + 1 = 6 and covers levels 6 to 10; levels with
			// no stored result add nothing.
			int levelStartValue = (stage - 1) * LevelsPerStage + 1;

			for(int i = levelStartValue; i < levelStartValue + LevelsPerStage; i++)
			{
				if(this.LevelResults.ContainsKey(i))
				{
					LevelResult levelResult = this.LevelResults[i];
					if(levelResult.GoalResults[0].Passed)
					{
						stars += 1;
					}
					if(levelResult.GoalResults[1].Passed)
					{
						stars += 1;
					}
					if(levelResult.GoalResults[2].Passed)
					{
						stars += 1;
					}
				}
			}

			return stars;
		}

		/// <summary>
		/// Counts passed goals across every stored level, at most three per level.
		/// </summary>
		public int GetTotalStars()
		{
			int stars = 0;

			foreach (KeyValuePair<int, LevelResult> pair in LevelResults)
			{
				if(pair.Value.GoalResults[0].Passed)
				{
					stars += 1;
				}
				if(pair.Value.GoalResults[1].Passed)
				{
					stars += 1;
				}
				if(pair.Value.GoalResults[2].Passed)
				{
					stars += 1;
				}
			}

			return stars;
		}

        private static void NotifyLevelResultsRefreshed()
        {
            if (LevelResultsRefreshed != null)
            {
                LevelResultsRefreshed(null, new EventArgs());
            }
        }
    }
}
