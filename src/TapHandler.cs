/*
 * Forwards NGUI press and release events to the Player-tagged runner as screen taps; presses that
 * arrive before Start finds the runner are ignored.
 */
using UnityEngine;

public class TapHandler : MonoBehaviour
{
	MonsterRunner runner;
	public bool Forced = false;
	
	void OnPress (bool isDown)
	{
		if (runner != null)
			runner.ApplyScreenTap (isDown, Forced);
	}
	
	
	void Start()
	{
		runner = GameObject.FindWithTag("Player").GetComponent<MonsterRunner>();
	}
}
