/*
 * Goal texts as constants: six take a number through {0}, while the two bans, on losing a life and
 * on using a power-up, are fixed and take none.
 */
namespace Briveno
{
    /// <summary>
    /// Goal texts; {0} takes the goal's figure.
    /// </summary>
    internal static class Descriptions
    {
        internal const string DestroyBossesDescription = "Destroy {0} bosses";
        internal const string DestroyEnemiesDescription = "Destroy {0} enemies";
        internal const string DoNotLoseLifeDescription = "Do not lose a life";
        internal const string DoNotUsePowerUpDescription = "Do not use a power-up";
        /// <summary>
        /// Formatted with 90, it reads "Finish in 90 seconds".
        /// </summary>
        internal const string FinishInTimeDescription = "Finish in {0} seconds";
        internal const string GetCoinsDescription = "Collect {0} coins";
        internal const string GetHeartsDescription = "Collect {0} hearts";
        internal const string UsePowerUpDescription = "Use {0} power-ups";
    }
}
