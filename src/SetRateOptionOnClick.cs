/*
 * On click, stores the chosen RateOptions value as its int under OptionKey, then flushes
 * preferences immediately.
 */
using UnityEngine;

public class SetRateOptionOnClick : MonoBehaviour {

	public enum RateOptions
	{
		NotRated,
		Rated,
		DoNotShowAgain
	}

	public RateOptions Option;
	public string OptionKey = "RateOption";

	void OnClick () {

		Briveno.PlayerPrefsFast.SetInt (OptionKey, (int)Option);
		Briveno.PlayerPrefsFast.Flush();

	}
}
