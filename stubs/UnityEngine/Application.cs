/*
 * Stands in for the Unity engine's Application, Time, Debug, Input and WaitForSeconds. The host
 * (see Engine) sets the build list, the input and the data folder; Debug prints.
 */
using System;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		private static string dataPath = Path.Combine(Path.GetTempPath(), "persistent-data");

		public static int loadedLevel { get; internal set; }

		public static string loadedLevelName { get; internal set; }

		/// <summary>
		/// The host may point it elsewhere before the game first reads it; the folder is created
		/// when read.
		/// </summary>
		public static string persistentDataPath
		{
			get
			{
				Directory.CreateDirectory(dataPath);
				return dataPath;
			}
			set { dataPath = value; }
		}

		public static void LoadLevel(string name)
		{
			Engine.LoadScene(name);
		}

		public static void Quit()
		{
			Engine.QuitRequested = true;
		}
	}

	public static class Time
	{
		public static float time { get; internal set; }

		public static float deltaTime { get; internal set; }

		public static float timeScale { get; set; }
	}

	public static class Debug
	{
		/// <summary>
		/// False unless the host sets it.
		/// </summary>
		public static bool isDebugBuild { get; set; }

		public static void Log(object message)
		{
			Engine.Print(message);
		}

		public static void LogWarning(object message)
		{
			Engine.Print("Warning: " + message);
		}

		public static void LogError(object message)
		{
			Engine.Print("Error: " + message);
		}
	}

	public enum KeyCode
	{
		None,
		Escape
	}

	public static class Input
	{
		internal static KeyCode keyDown;
		internal static bool mouseDown;
		internal static bool mouseUp;

		public static Vector3 mousePosition { get; internal set; }

		public static bool GetKeyDown(KeyCode key)
		{
			return key == keyDown;
		}

		public static bool GetMouseButtonDown(int button)
		{
			return button == 0 && mouseDown;
		}

		public static bool GetMouseButtonUp(int button)
		{
			return button == 0 && mouseUp;
		}
	}

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}
}
