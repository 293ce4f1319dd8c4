using System.ComponentModel;
using Briveno;
using UnityEngine;

/// <summary>
/// Power-up pickup. The runner takes it on touch and holds it until used; once applied it runs for
/// DurationSeconds with its continuous effect following the runner, then clears itself and the
/// queued power-up, if any, takes its place.
/// </summary>
public class PowerUpBase : SoundFxOnTrigger, IPowerUp
{
	public GameObject ContinuousEffect;
	protected GameObject ContinuousEffectReference;
	private float durationSeconds = 10f;
	private string iconSpriteName;
	private bool powerUpEnabled;

	public event PropertyChangedEventHandler PropertyChanged;

	public float DurationSeconds
	{
		get { return durationSeconds; }
		set
		{
			durationSeconds = value;
			NotifyPropertyChanged("DurationSeconds");
		}
	}

	public string IconSpriteName
	{
		get { return iconSpriteName; }
		set
		{
			iconSpriteName = value;
			NotifyPropertyChanged("IconSpriteName");
		}
	}

	public GameObject ParentObject
	{
		get { return gameObject; }
	}

	public bool PowerUpEnabled
	{
		get { return powerUpEnabled; }
		set
		{
			powerUpEnabled = value;
			NotifyPropertyChanged("PowerUpEnabled");
		}
	}

	/// <summary>
	/// The runner that took this power-up.
	/// </summary>
	protected MonsterRunner MonsterRunner { get; private set; }

	/// <summary>
	/// The continuous effect is created as a child of the runner, so it follows the runner until the
	/// power-up clears.
	/// </summary>
	public virtual void ApplyPowerUp()
	{
		PowerUpEnabled = true;
		ContinuousEffectReference = (GameObject)Instantiate(ContinuousEffect, MonsterRunner.transform.position, MonsterRunner.transform.rotation);
		ContinuousEffectReference.transform.parent = MonsterRunner.transform;
		Invoke("ClearPowerUp", DurationSeconds);
	}

	/// <summary>
	/// Turning the effect off runs its OnDisable, then the queued power-up takes the slot.
	/// </summary>
	public virtual void ClearPowerUp()
	{
		PowerUpEnabled = false;
		ContinuousEffectReference.SetActive(false);
		MonsterRunner.RemovePowerUp();
	}

	protected override void OnTriggerEnter(Collider col)
	{
		base.OnTriggerEnter(col);
		MonsterRunner runner = col.gameObject.GetComponent<MonsterRunner>();
		if (runner != null)
		{
			MonsterRunner = runner;
			lock (runner)
			{
				runner.AddPowerUp(this);
			}
			// Hidden rather than destroyed, so the clear scheduled by ApplyPowerUp still runs.
			gameObject.SetActive(false);
		}
	}

	private void NotifyPropertyChanged(string propertyName)
	{
		if (PropertyChanged != null)
		{
			PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}
	}
}
