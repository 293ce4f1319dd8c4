/*
 * Stands in for the Unity engine's camera, animation and audio. Nothing is drawn or heard: an
 * Animation records the clip that plays, an AudioSource the clip it plays, and the camera turns a
 * screen point into a ray through a plain pinhole model.
 */
using System;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public float pixelWidth = 800f;
		public float pixelHeight = 480f;

		/// <summary>
		/// The first active camera tagged MainCamera.
		/// </summary>
		public static Camera main
		{
			get
			{
				GameObject go = GameObject.FindWithTag("MainCamera");
				return go == null ? null : go.GetComponent<Camera>();
			}
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			float scale = (float)Math.Tan(fieldOfView * Math.PI / 360.0) / (pixelHeight / 2f);
			Vector3 direction = new Vector3((position.x - pixelWidth / 2f) * scale, (position.y - pixelHeight / 2f) * scale, 1f);
			return new Ray(transform.position, direction);
		}
	}

	public class Animation : Behaviour
	{
		private string clip;

		public bool isPlaying
		{
			get { return clip != null; }
		}

		/// <summary>
		/// Plays the default clip, which has an empty name.
		/// </summary>
		public void Play()
		{
			clip = string.Empty;
		}

		public void Play(string animation)
		{
			clip = animation;
		}

		public void CrossFade(string animation)
		{
			clip = animation;
		}

		public void Stop()
		{
			clip = null;
		}

		public void Rewind()
		{
		}

		public void Sample()
		{
		}
	}

	public class AudioClip : Object
	{
		/// <summary>
		/// Seconds; a one-shot source stops playing once they have passed.
		/// </summary>
		public float length;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		private bool playing;
		private bool paused;
		private float startTime;

		public bool isPlaying
		{
			get { return playing && !paused && clip != null && (loop || Time.time - startTime < clip.length); }
		}

		public void Play()
		{
			playing = true;
			paused = false;
			startTime = Time.time;
		}

		public void Pause()
		{
			paused = true;
		}

		public void UnPause()
		{
			paused = false;
		}

		public void Stop()
		{
			playing = false;
			paused = false;
		}
	}
}
