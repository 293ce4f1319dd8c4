/*
 * Launches any runner that enters the trigger and plays the springboard animation on a sibling
 * object, then resets that animation 1.5 seconds later so the board is ready for the next launch.
 */
using UnityEngine;

public class SpringBoard : SoundFxOnTrigger 
{
	public float SpringTime = .8f;
	public float SpringVelocity = .6f;
	
	protected override void OnTriggerEnter(Collider col)
	{
		base.OnTriggerEnter(col);
		
		MonsterRunner runner = col.gameObject.GetComponent<MonsterRunner>();
		
		if(runner != null)
		{
			// Trigger Springboard animation
			transform.parent.GetComponentInChildren<Animation>().Play();
			
			runner.Spring(SpringVelocity, SpringTime);
			Invoke("RewindAnimation", 1.5f);
		}
	}
	
	void RewindAnimation()
	{
		Animation anim = transform.parent.GetComponentInChildren<Animation>();
		
		// Rewinding, playing, sampling and then stopping leaves the animation posed on its first
		// frame and halted.
		anim.Rewind();
		anim.Play();
		anim.Sample();
		anim.Stop();
	}
}
