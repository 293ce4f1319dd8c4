/*
 * On click, has the Player-tagged MonsterRunner apply a power-up and hides DeactivateTarget;
 * clicks do nothing when no runner was found.
 */
using UnityEngine;

public class DeactivateAndUsePowerUp : MonoBehaviour
{
    public GameObject DeactivateTarget;
    private MonsterRunner runner;

    private void OnClick()
    {
        if (runner != null)
        {
            runner.ApplyPowerUp();
            DeactivateTarget.SetActive(false);
        }
    }

    private void Start()
    {
        runner = GameObject.FindWithTag("Player").GetComponent<MonsterRunner>();
    }
}
