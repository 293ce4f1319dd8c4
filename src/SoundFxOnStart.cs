/*
 * Plays SoundFx at this object's position once, when Start runs.
 */
using UnityEngine;

public class SoundFxOnStart : MonoBehaviour {

	public AudioClip SoundFx;

	void Start() {

		SoundManager.Instance.PlaySoundFx(SoundFx, transform.position);

	}
}
