/*
 * Serializable record of one goal's outcome: the level it belongs to, its position among that
 * level's goals, and whether it passed.
 */
using System;
using System.Runtime.Serialization;

namespace Briveno
{
	[Serializable()]
    public class GoalResult
    {				
        public int GoalIndex { get; set; }
		
		public int Level{ get; set; }

        public bool Passed { get; set; }

        public GoalResult() : base() {}

        //Deserialization constructor.
        public GoalResult (SerializationInfo info, StreamingContext ctxt)
        {
			this.GoalIndex = info.GetInt32 ("GoalIndex");
			this.Level = info.GetInt32 ("Level");
			this.Passed = info.GetBoolean ("Passed");
		}

		/// <summary>
		/// goalIndex is the position in LevelResult.GoalResults, 0 to 2, and matches the goal at
		/// the same index in LevelRequirement.Goals.
		/// </summary>
		public GoalResult(int level, int goalIndex, bool passed)
		{
			this.Level = level;
			this.GoalIndex = goalIndex;
			this.Passed = passed;
		}
    }		
}
