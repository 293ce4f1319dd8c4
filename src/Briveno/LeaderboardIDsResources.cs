/*
 * Maps a level number or a running-total statistic to the leaderboard id string used for it.
 * Levels 1 to 20 each have their own id; each total kind has one id and ignores the level. Any
 * level outside that range, or an enum value with no case, yields string.Empty.
 */
using UnityEngine;

namespace Briveno
{	
	internal static class LeaderboardIDsResources
	{		
		/// <summary>
		/// The level argument is read only for LeaderboardType.Level: (3, Level) gives
		/// LEADERBOARD_ID_LEVEL_03, while (3, TotalLivesLost) gives the lives-lost id and the 3 is
		/// ignored.
		/// </summary>
		internal static string GetLeaderboardId(int level, LeaderboardType leaderboardType)
		{	
			string gleaderboard = string.Empty;
			switch (leaderboardType)
			{
			case LeaderboardType.Level:
				switch(level)
				{
				case 1:
					gleaderboard = "LEADERBOARD_ID_LEVEL_01";
					break;
				case 2:
					gleaderboard = "LEADERBOARD_ID_LEVEL_02";
					break;
				case 3:
					gleaderboard = "LEADERBOARD_ID_LEVEL_03";
					break;
				case 4:
					gleaderboard = "LEADERBOARD_ID_LEVEL_04";
					break;
				case 5:
					gleaderboard = "LEADERBOARD_ID_LEVEL_05";
					break;
				case 6:
					gleaderboard = "LEADERBOARD_ID_LEVEL_06";
					break;
				case 7:
					gleaderboard = "LEADERBOARD_ID_LEVEL_07";
					break;
				case 8:
					gleaderboard = "LEADERBOARD_ID_LEVEL_08";
					break;
				case 9:
					gleaderboard = "LEADERBOARD_ID_LEVEL_09";
					break;
				case 10:
					gleaderboard = "LEADERBOARD_ID_LEVEL_10";
					break;
				case 11:
					gleaderboard = "LEADERBOARD_ID_LEVEL_11";
					break;
				case 12:
					gleaderboard = "LEADERBOARD_ID_LEVEL_12";
					break;
				case 13:
					gleaderboard = "LEADERBOARD_ID_LEVEL_13";
					break;
				case 14:
					gleaderboard = "LEADERBOARD_ID_LEVEL_14";
					break;
				case 15:
					gleaderboard = "LEADERBOARD_ID_LEVEL_15";
					break;
				case 16:
					gleaderboard = "LEADERBOARD_ID_LEVEL_16";
					break;
				case 17:
					gleaderboard = "LEADERBOARD_ID_LEVEL_17";
					break;
				case 18:
					gleaderboard = "LEADERBOARD_ID_LEVEL_18";
					break;
				case 19:
					gleaderboard = "LEADERBOARD_ID_LEVEL_19";
					break;
				case 20:
					gleaderboard = "LEADERBOARD_ID_LEVEL_20";
					break;								
				// Levels such as 0 or 21 leave the result at string.Empty.
				default:
					break;
				}
				break;
			case LeaderboardType.TotalCoinsCollected:
				gleaderboard = "LEADERBOARD_ID_TOTAL_COINS_COLLECTED";
				break;			
			case LeaderboardType.TotalPowerUpsUsed:
				gleaderboard = "LEADERBOARD_ID_TOTAL_POWER_UPS_USED";
				break;			
			case LeaderboardType.TotalPowerUpsWasted:
				gleaderboard = "LEADERBOARD_ID_TOTAL_POWER_UPS_WASTED";
				break;			
			case LeaderboardType.TotalEnemiesDestroyed:
				gleaderboard = "LEADERBOARD_ID_TOTAL_ENEMIES_DESTROYED";
				break;			
			case LeaderboardType.TotalLivesLost:
				gleaderboard = "LEADERBOARD_ID_TOTAL_LIVES_LOST";
				break;
			default:				
				break;
			}
            return gleaderboard;
        }

		/// <summary>
		/// Level selects a per-level board; every other value names a total kept across all play.
		/// </summary>
		internal enum LeaderboardType
		{
			Level,
			TotalCoinsCollected,
			TotalPowerUpsUsed,
			TotalPowerUpsWasted,
			TotalEnemiesDestroyed,
			TotalLivesLost
		}
	}
}
