/*
 * Plays SoundFx at most once per component: the first collider with a MonsterRunner entering the
 * trigger sets played and blocks repeats.
 */
using UnityEngine;

public class SoundFxOnTrigger : MonoBehaviour {

	public AudioClip SoundFx;

	private bool played;

	/// <summary>
	/// Virtual, so subclasses can replace the trigger behaviour.
	/// </summary>
	protected virtual void OnTriggerEnter(Collider col) {
		
		MonsterRunner runner = col.gameObject.GetComponent<MonsterRunner>();

		if (runner != null && !played) {
			SoundManager.Instance.PlaySoundFx(SoundFx, transform.position);

			played = true;
		}
	}

}
