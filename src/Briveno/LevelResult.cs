/*
 * Holds the outcomes of one level's three goals, in the same order as LevelRequirement.Goals.
 * CheckResults scores one run into them, and MergeResultsWithOther combines two copies so that a
 * goal passed in either stays passed; GetStarsInStage and GetTotalStars count the passed flags as
 * stars.
 */
using System;
using System.Runtime.Serialization;

namespace Briveno
{
    [Serializable()]
    public class LevelResult
    {
        public GoalResult[] GoalResults { get; set; }

        public LevelResult()
        {
        }

		//Deserialization constructor.
        public LevelResult (SerializationInfo info, StreamingContext ctxt)
        {
			this.GoalResults = (GoalResult[]) info.GetValue ("GoalResults", typeof(GoalResult[]));
        }

        /// <summary>
        /// Starts a level with all three goals failed and indexed 0, 1 and 2.
        /// </summary>
        public LevelResult(int level)
        {
            GoalResults = new GoalResult[3] 
            { 
                new GoalResult(level, 0, false),
                new GoalResult(level, 1, false), 
                new GoalResult(level, 2, false) 
            };
        }

        public LevelResult(GoalResult resultOne, GoalResult resultTwo, GoalResult resultThree)
        {
            this.GoalResults = new GoalResult[3] { resultOne, resultTwo, resultThree };
        }
        
        /// <summary>
        /// Overwrites each Passed with this run's result, so a goal passed earlier reads false
        /// again if this run fails it; the updated array is also returned.
        /// </summary>
        public GoalResult[] CheckResults(LevelRequirement requirements, MonsterRunner runner)
        {
            this.GoalResults[0].Passed = requirements.Goals[0].CheckIfGoalSucceeded(runner);
            this.GoalResults[1].Passed = requirements.Goals[1].CheckIfGoalSucceeded(runner);
            this.GoalResults[2].Passed = requirements.Goals[2].CheckIfGoalSucceeded(runner);
            return GoalResults;
        }

        /// <summary>
        /// Ors the flags goal by goal: this [true, false, false] with other [false, true, false]
        /// becomes [true, true, false]. Both must hold three entries.
        /// </summary>
        public void MergeResultsWithOther(LevelResult other)
        {
            this.GoalResults[0].Passed = this.GoalResults[0].Passed || other.GoalResults[0].Passed;
            this.GoalResults[1].Passed = this.GoalResults[1].Passed || other.GoalResults[1].Passed;
            this.GoalResults[2].Passed = this.GoalResults[2].Passed || other.GoalResults[2].Passed;
        }

    }
}
