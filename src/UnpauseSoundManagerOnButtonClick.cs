/*
 * Start looks up the SoundManager-tagged object and replaces any inspector value, so OnClick
 * unpauses that instance.
 */
using UnityEngine;

public class UnpauseSoundManagerOnButtonClick : MonoBehaviour {

	public SoundManager SoundManager;

	void OnClick() {

		this.SoundManager.Unpause();

	}

	void Start () {
	
		this.SoundManager = GameObject.FindGameObjectWithTag("SoundManager").GetComponent<SoundManager>();

	}

}
