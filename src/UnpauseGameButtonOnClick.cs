/*
 * On click, unpauses the game through the MonsterRunner found on the Player-tagged object in
 * Awake.
 */
using UnityEngine;


public class UnpauseGameButtonOnClick : MonoBehaviour
{
    public MonsterRunner Runner;

    private void Awake()
    {
        Runner = GameObject.FindGameObjectWithTag("Player").GetComponent<MonsterRunner>();
    }

    private void OnClick()
    {
        Runner.UnpauseGame();
    }
}
