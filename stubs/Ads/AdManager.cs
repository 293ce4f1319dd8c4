/*
 * Stands in for the ad network client, which cannot run here: a cached ad is shown once (printed
 * and counted in AdsShown) and then used up.
 */
using System.Collections.Generic;
using UnityEngine;

public class AdManager
{
	private static AdManager instance;

	private readonly HashSet<string> cached = new HashSet<string>();

	public int AdsShown;

	public enum AdNetwork
	{
		ChartBoost
	}

	public enum DisplayedAdType
	{
		FullScreen
	}

	public static AdManager GetInstance()
	{
		if (instance == null)
		{
			instance = new AdManager();
		}
		return instance;
	}

	public void CacheAd(AdNetwork network, DisplayedAdType type)
	{
		cached.Add(network + "/" + type);
	}

	public bool IsCached(AdNetwork network, DisplayedAdType type)
	{
		return cached.Contains(network + "/" + type);
	}

	public void ShowAd(AdNetwork network, DisplayedAdType type)
	{
		if (cached.Remove(network + "/" + type))
		{
			AdsShown++;
			Debug.Log("Ad shown: " + network + " " + type);
		}
		else
		{
			Debug.Log("No " + network + " " + type + " ad is cached to show");
		}
	}
}
