/*
 * Click handler that applies a screen tap to the Player-tagged MonsterRunner and hides
 * DeactivateTarget; it does nothing if no runner was found.
 */
using UnityEngine;

public class DeactivateAndClick : MonoBehaviour {

	public GameObject DeactivateTarget;
	MonsterRunner runner;

	void OnClick()
	{
        if (runner != null)
        {
            runner.ApplyScreenTap(true, true);
		    DeactivateTarget.SetActive(false);
        }
	}

    private void Start()
    {
        runner = GameObject.FindWithTag("Player").GetComponent<MonsterRunner>();
    }
}
