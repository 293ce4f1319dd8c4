using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the background music and the sound effects. One instance lives across scene loads; a
/// second one destroys itself.
/// </summary>
public class SoundManager : MonoBehaviour
{
	public static SoundManager Instance;
	private AudioSource music;
	private readonly List<AudioSource> soundFx = new List<AudioSource>();
	private readonly List<AudioSource> pausedFx = new List<AudioSource>();

	/// <summary>
	/// Stops the looping effects that are still playing; one-shot effects play out.
	/// </summary>
	public void ClearContinuousSoundFx()
	{
		foreach (AudioSource fx in soundFx)
		{
			if (fx.loop && fx.isPlaying)
			{
				fx.Stop();
			}
		}
	}

	public void Pause()
	{
		music.Pause();
		pausedFx.AddRange(soundFx.FindAll(fx => fx.isPlaying));
		soundFx.ForEach(fx => fx.Pause());
	}

	public void PlayBackgroundMusic(AudioClip clip, bool loop)
	{
		music.clip = clip;
		music.loop = loop;
		music.Play();
	}

	/// <summary>
	/// Plays the clip once at the position, on a source that has finished playing or on a new one.
	/// A paused effect keeps its source until Unpause.
	/// </summary>
	public void PlaySoundFx(AudioClip clip, Vector3 position)
	{
		AudioSource fx = soundFx.Find(source => !source.isPlaying && !pausedFx.Contains(source));
		if (fx == null)
		{
			GameObject fxObject = new GameObject("SoundFx");
			fxObject.transform.parent = transform;
			fx = fxObject.AddComponent<AudioSource>();
			soundFx.Add(fx);
		}
		fx.transform.position = position;
		fx.clip = clip;
		fx.Play();
	}

	public void Unpause()
	{
		music.UnPause();
		soundFx.ForEach(fx => fx.UnPause());
		pausedFx.Clear();
	}

	private void Awake()
	{
		if (Instance != null && Instance != this)
		{
			Destroy(gameObject);
			return;
		}
		Instance = this;
		DontDestroyOnLoad(gameObject);
		music = gameObject.AddComponent<AudioSource>();
	}
}
