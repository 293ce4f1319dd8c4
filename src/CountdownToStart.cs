using System;
using UnityEngine;

/// <summary>
/// Counts down before the run starts and raises CountdownFinished once when the time runs out.
/// </summary>
public class CountdownToStart : MonoBehaviour
{
	public float CountdownSeconds = 3f;
	private bool counting;
	private float timeLeft;

	public event EventHandler<EventArgs> CountdownFinished;

	public void StartCountdown()
	{
		timeLeft = CountdownSeconds;
		counting = true;
	}

	private void Update()
	{
		if (counting)
		{
			timeLeft -= Time.deltaTime;
			if (timeLeft <= 0f)
			{
				counting = false;
				if (CountdownFinished != null)
				{
					CountdownFinished(this, EventArgs.Empty);
				}
			}
		}
	}
}
