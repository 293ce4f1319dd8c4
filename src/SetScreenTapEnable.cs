/*
 * When a collider carrying a MonsterRunner enters this trigger, screen tapping for that runner is
 * switched on or off according to EnabledOnTriggerEnter.
 */
using UnityEngine;

public class SetScreenTapEnable : MonoBehaviour
{
	public bool EnabledOnTriggerEnter = true;
			
	void OnTriggerEnter(Collider col)
	{
		MonsterRunner runner = col.gameObject.GetComponent<MonsterRunner>();
		
		if(runner != null)
		{
			runner.EnableScreenTap(EnabledOnTriggerEnter);
		}
	}
}
