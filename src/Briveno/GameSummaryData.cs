using System;

namespace Briveno
{
    /// <summary>
    /// Totals over every level played, the highest level unlocked and the current run of retries of
    /// one level.
    /// </summary>
    [Serializable()]
    public class GameSummaryData
    {
        public GameSummaryData()
        {
            HighestLevelUnlocked = 1;
        }

        public int HighestLevelUnlocked { get; set; }
        public int LevelRetried { get; set; }
        public int LevelsGivenUp { get; set; }
        public int TimesLevelRetried { get; set; }
        public int TotalBossesDestroyed { get; set; }
        public int TotalCoinsCollected { get; set; }
        public int TotalDamage { get; set; }
        public int TotalEnemiesDestroyed { get; set; }
        public int TotalPowerUpsUsed { get; set; }
        public int TotalPowerUpsWasted { get; set; }

        public void AddBossesDestroyed(int bosses)
        {
            TotalBossesDestroyed += bosses;
        }

        public void AddCoinsCollected(int coins)
        {
            TotalCoinsCollected += coins;
        }

        public void AddDamage(int damage)
        {
            TotalDamage += damage;
        }

        public void AddEnemiesDestroyed(int enemies)
        {
            TotalEnemiesDestroyed += enemies;
        }

        public void AddPowerUpsUsed(int powerUps)
        {
            TotalPowerUpsUsed += powerUps;
        }

        public void AddPowerUpsWasted(int powerUps)
        {
            TotalPowerUpsWasted += powerUps;
        }

        /// <summary>
        /// Ends the run of retries once a level is passed.
        /// </summary>
        public void ClearLevel()
        {
            LevelRetried = 0;
            TimesLevelRetried = 0;
        }

        /// <summary>
        /// Counts retries of the same level in a row; retrying another level starts again at 1.
        /// </summary>
        public void RetryLevel(int level)
        {
            if (LevelRetried == level)
            {
                TimesLevelRetried++;
            }
            else
            {
                LevelRetried = level;
                TimesLevelRetried = 1;
            }
        }

        /// <summary>
        /// Returns true only when the level is higher than the highest unlocked so far.
        /// </summary>
        public bool UnlockLevel(int level)
        {
            if (level > HighestLevelUnlocked)
            {
                HighestLevelUnlocked = level;
                return true;
            }
            return false;
        }
    }
}
