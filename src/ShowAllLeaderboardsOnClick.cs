/*
 * On click, opens every leaderboard through the Google Play Games wrapper.
 */
using UnityEngine;

public class ShowAllLeaderboardsOnClick : MonoBehaviour {

	void OnClick () {

		GooglePlayGameServicesWrapper.Instance().ShowAllLeaderBoards();

	}
}
