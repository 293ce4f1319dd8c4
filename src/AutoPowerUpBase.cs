using System.ComponentModel;
using Briveno;
using UnityEngine;

/// <summary>
/// Power-up that works as soon as the runner touches it: SetPowerUpParameters on pickup, then
/// ClearPowerUpParameters after DurationSeconds.
/// </summary>
public abstract class AutoPowerUpBase : SoundFxOnTrigger, IAutoPowerUp
{
	private float durationSeconds = 5f;

	public event PropertyChangedEventHandler PropertyChanged;

	public float DurationSeconds
	{
		get { return durationSeconds; }
		set
		{
			durationSeconds = value;
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs("DurationSeconds"));
			}
		}
	}

	/// <summary>
	/// The runner that took this power-up.
	/// </summary>
	protected MonsterRunner MonsterRunner { get; private set; }

	protected abstract void ClearPowerUpParameters();

	protected abstract void SetPowerUpParameters();

	protected override void OnTriggerEnter(Collider col)
	{
		base.OnTriggerEnter(col);
		MonsterRunner runner = col.gameObject.GetComponent<MonsterRunner>();
		if (runner != null)
		{
			MonsterRunner = runner;
			SetPowerUpParameters();
			// Hidden rather than destroyed, so the scheduled clear still runs.
			gameObject.SetActive(false);
			Invoke("ClearPowerUpParameters", DurationSeconds);
		}
	}
}
