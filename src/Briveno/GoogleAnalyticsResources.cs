/*
 * Holds the fixed analytics names as const strings in three classes: two categories, fifteen
 * actions and one label, each value matching its field name. As consts they are copied into every
 * use inside the assembly, so changing a value changes what is sent from every call site.
 */
namespace Briveno
{
    /// <summary>
    /// Names of the analytics categories, actions and labels the game sends.
    /// </summary>
    internal static class GACategories
    {
        internal const string GamePlay = "GamePlay";
        internal const string General = "General";
    }

    internal static class GAActions
    {
        internal const string CollectedCoin = "CollectedCoin";
        internal const string CollectedLife = "CollectedLife";
        internal const string DestroyedBoss = "DestroyedBoss";
        internal const string DestroyedEnemy = "DestroyedEnemy";
        /// <summary>
        /// The four LeavingLevel actions differ only in the menu named after the prefix.
        /// </summary>
        internal const string LeavingLevelDiedMenu = "LeavingLevelDiedMenu";
        internal const string LeavingLevelGiveUpMenu = "LeavingLevelGiveUpMenu";
        internal const string LeavingLevelLevelResults = "LeavingLevelLevelResults";
        internal const string LeavingLevelOptionMenu = "LeavingLevelOptionMenu";
        internal const string LostLife = "LostLife";
        internal const string PlayedNextLevel = "PlayedNextLevel";
        internal const string PlayedUsingModel = "PlayedUsingModel";
        internal const string PlayerDied = "PlayerDied";
        internal const string ReplayedLevel = "ReplayedLevel";
        internal const string UsedPowerUp = "UsedPowerUp";
        internal const string WastedPowerUp = "WastedPowerUp";
    }

    internal static class GALabels
    {
        internal const string PlayingTime = "PlayingTime";
    }
}
