/*
 * On click, asks AdManager to show the chosen network's ad type.
 */
using UnityEngine;

public class ShowAdOnClick : MonoBehaviour {

	public AdManager.AdNetwork AdNetwork;
	public AdManager.DisplayedAdType DisplayType;

	public bool RequireCachedFirst = true;

	void OnClick() {

		bool show = true;

		// When RequireCachedFirst is on, the ad is shown only if IsCached reports it ready;
		// otherwise the click does nothing.
		if (RequireCachedFirst) {
			show = AdManager.GetInstance().IsCached(AdNetwork, DisplayType);
		}

		if (show) {
			AdManager.GetInstance().ShowAd(AdNetwork, DisplayType);
		}

	}

}
