/*
 * Holds achievement identifier strings as compile-time constants, plus two enums that classify
 * achievements by type and by visibility state. Nothing here has behaviour; callers hand these
 * constants and enum values to other code.
 */
namespace Briveno
{
    /// <summary>
    /// Each member is a const, so its string value is copied into every call site at compile time,
    /// and any code using it must be rebuilt after a value changes. Because the class is internal,
    /// these constants cannot be used outside this assembly.
    /// </summary>
    internal static class AchievementIDsResources
    {
        internal const string Allowance = "<ALLOWANCE_ACHIEVEMENT_ID>";
        internal const string CoinCollector = "<COIN_COLLECTOR_ACHIEVEMENT_ID>";
        internal const string GoldDigger = "<GOLD_DIGGER_ACHIEVEMENT_ID>";
        internal const string PrintingPress = "<PRINTING_PRESS_ACHIEVEMENT_ID>";
        internal const string Clumsy = "<CLUMSY_ACHIEVEMENT_ID>";
        internal const string ReallyClumsy = "<REALLY_CLUMSY_ACHIEVEMENT_ID>";
        internal const string CliffDiver = "<CLIFF_DIVER_ACHIEVEMENT_ID>";
        internal const string BugSmasher = "<BUG_SMASHER_ACHIEVEMENT_ID>";
        internal const string Hunter = "<HUNTER_ACHIEVEMENT_ID>";
        internal const string Destroyer = "<DESTROYER_ACHIEVEMENT_ID>";
        internal const string GoneIn60Seconds = "<GONE_IN_60_SECONDS_ACHIEVEMENT_ID>";
        internal const string Slowpoke = "<SLOWPOKE_ACHIEVEMENT_ID>";
        internal const string Heartless = "<HEARTLESS_ACHIEVEMENT_ID>";
        internal const string HeartOfSteel = "<HEART_OF_STEEL_ACHIEVEMENT_ID>";
        internal const string KnifeFighter = "<KNIFE_FIGHTER_ACHIEVEMENT_ID>";
        internal const string WeaponlessInAKnifeFight = "<WEAPONLESS_IN_A_KNIFE_FIGHT_ACHIEVEMENT_ID>";
        internal const string GunFighter = "<GUN_FIGHTER_ACHIEVEMENT_ID>";
        internal const string BroughtAKnifeToAGunFight = "<BROUGHT_A_KNIFE_TO_A_GUN_FIGHT_ACHIEVEMENT_ID>";
        internal const string NuclearBomb = "<NUCLEAR_BOMB_ACHIEVEMENT_ID>";
        internal const string DidntPushTheRedButton = "<DIDNT_PUSH_THE_RED_BUTTON_ACHIEVEMENT_ID>";
        internal const string Rebellious = "<REBELLIOUS_ACHIEVEMENT_ID>";
        internal const string TheBiggerBoss = "<THE_BIGGER_BOSS_ACHIEVEMENT_ID>";
        internal const string TheSilencer = "<THE_SILENCER_ACHIEVEMENT_ID>";
        internal const string Litterbug = "<LITTERBUG_ACHIEVEMENT_ID>";
        internal const string TrashMagnet = "<TRASH_MAGNET_ACHIEVEMENT_ID>";
        internal const string UltimateWasteland = "<ULTIMATE_WASTELAND_ACHIEVEMENT_ID>";
        internal const string BodyBuilder = "<BODY_BUILDER_ACHIEVEMENT_ID>";
        internal const string StrongMonster = "<STRONG_MONSTER_ACHIEVEMENT_ID>";
        internal const string SuperMonster = "<SUPER_MONSTER_ACHIEVEMENT_ID>";
        internal const string Racer = "<RACER_ACHIEVEMENT_ID>";
        internal const string SpeedRacer = "<SPEED_RACER_ACHIEVEMENT_ID>";
        internal const string SpeedDemon = "<SPEED_DEMON_ACHIEVEMENT_ID>";
        internal const string FasterThanTheSpeedOfLight = "<FASTER_THAN_THE_SPEED_OF_LIGHT_ACHIEVEMENT_ID>";
        internal const string KeepTrying = "<KEEP_TRYING_ACHIEVEMENT_ID>";
        internal const string Persistent = "<PERSISTENT_ACHIEVEMENT_ID>";
        internal const string ProbablyUnder3YearsOld = "<PROBABLY_UNDER_3_YEARS_OLD_ACHIEVEMENT_ID>";
        internal const string Star = "<STAR_ACHIEVEMENT_ID>";
        internal const string SuperStar = "<SUPER_STAR_ACHIEVEMENT_ID>";
        internal const string ShootingStar = "<SHOOTING_STAR_ACHIEVEMENT_ID>";
        internal const string PuppetTrainee = "<PUPPET_TRAINEE_ACHIEVEMENT_ID>";
        internal const string PuppetMaster = "<PUPPET_MASTER_ACHIEVEMENT_ID>";
        internal const string Failure = "<FAILURE_ACHIEVEMENT_ID>";
        internal const string EpicFailure = "<EPIC_FAILURE_ACHIEVEMENT_ID>";
    }

    /// <summary>
    /// Members take implicit values in declaration order, Standard 0 and Incremental 1, so
    /// inserting or reordering members changes any numeric value already stored or compared.
    /// </summary>
    public enum AchievementType
    {
        Standard,
        Incremental
    }

    /// <summary>
    /// Implicit values are Unlocked 0, Revealed 1 and Hidden 2, so default(AchievementState) is
    /// Unlocked.
    /// </summary>
    public enum AchievementState
    {
        Unlocked,
        Revealed,
        Hidden
    }


}
