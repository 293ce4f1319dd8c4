/*
 * Stands in for the Google Analytics client, which cannot run here: each hit is printed and kept
 * in Hits for the host to read.
 */
using System.Collections.Generic;
using UnityEngine;

public class GoogleAnalyticsManager
{
	private static GoogleAnalyticsManager instance;

	public readonly List<string> Hits = new List<string>();

	public static GoogleAnalyticsManager Instance()
	{
		if (instance == null)
		{
			instance = new GoogleAnalyticsManager();
		}
		return instance;
	}

	public void SendEvent(string category, string action, string label, long value)
	{
		Send("event " + category + "/" + action + "/" + label + " = " + value);
	}

	public void SendScreen(string screenName)
	{
		Send("screen " + screenName);
	}

	public void SendTiming(string category, long milliseconds, string name, string label)
	{
		Send("timing " + category + "/" + name + "/" + label + " = " + milliseconds + " ms");
	}

	private void Send(string hit)
	{
		Hits.Add(hit);
		Debug.Log("Analytics " + hit);
	}
}
