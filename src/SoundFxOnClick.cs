/*
 * On click, plays SoundFx through SoundManager at this object's position.
 */
using UnityEngine;

public class SoundFxOnClick : MonoBehaviour {

	public AudioClip SoundFx;

	void OnClick () {

		SoundManager.Instance.PlaySoundFx(SoundFx, transform.position);

	}
}
