/*
 * Start finds the Player-tagged MonsterRunner; each click passes it, with the game summary and
 * level results, to AchievementManager.
 */
using UnityEngine;
using Briveno;

public class UpdateAchievementsOnClick : MonoBehaviour
{
	private MonsterRunner runner;

    void OnClick()
	{
		// Skipped when Start found no MonsterRunner on the Player object.
		if (runner != null)
		{
			AchievementManager.GetInstance().UpdateAchievements(runner, GameSummaryContainer.GetInstance().GameSummaryData,
				LevelResultsContainer.GetInstance(), false);
		}
		
    }

	void Start()
	{
		this.runner = GameObject.FindWithTag("Player").GetComponent<MonsterRunner>();
	}
}
