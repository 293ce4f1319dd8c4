/*
 * Stands in for Google Play Games services (cloud saves, achievements and leaderboards), which
 * cannot run here. It does the work from its own state: cloud slots by key, another device's copy
 * that the host plants to make a conflict, the achievements of Achievements.txt, and the submitted
 * scores. Results are raised at once, during the call that asks for them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Briveno;
using UnityEngine;

public class GooglePlayGameServicesWrapper
{
	private static GooglePlayGameServicesWrapper instance;

	private readonly Dictionary<int, byte[]> slots = new Dictionary<int, byte[]>();
	private readonly Dictionary<int, byte[]> otherDeviceCopies = new Dictionary<int, byte[]>();
	private readonly List<AchievementData> achievements = new List<AchievementData>();
	private readonly SortedDictionary<string, List<long>> leaderboards = new SortedDictionary<string, List<long>>();
	private int version;

	/// <summary>
	/// While false, achievements fail to load, as when the player is not signed in.
	/// </summary>
	public bool SignedIn = true;

	private GooglePlayGameServicesWrapper()
	{
		using (Stream table = typeof(GooglePlayGameServicesWrapper).Assembly.GetManifestResourceStream("Achievements.txt"))
		using (StreamReader reader = new StreamReader(table))
		{
			for (string line = reader.ReadLine(); line != null; line = reader.ReadLine())
			{
				string[] columns = line.Split('\t');
				if (columns.Length == 4 && !line.StartsWith("#"))
				{
					achievements.Add(new AchievementData(columns[1], columns[0],
						(AchievementState)Enum.Parse(typeof(AchievementState), columns[3]), 0, int.Parse(columns[2])));
				}
			}
		}
	}

	public event EventHandler<EventArgs> AchievementLoadFailed;
	public event EventHandler<EventArgs> AchievementLoadSucceeded;
	public event EventHandler<ResolveConflictEventArgs> StateLoadConflicted;
	public event EventHandler<EventArgs> StateLoadFailed;
	public event EventHandler<EventArgs> StateLoadSucceeded;

	public static GooglePlayGameServicesWrapper Instance()
	{
		if (instance == null)
		{
			instance = new GooglePlayGameServicesWrapper();
		}
		return instance;
	}

	/// <summary>
	/// For the host: forgets everything, as a new player account would.
	/// </summary>
	public static void Reset()
	{
		instance = null;
	}

	/// <summary>
	/// For the host: another device's copy of a slot, which the next load reports as a conflict.
	/// </summary>
	public void PlantOtherDeviceCopy(int key, byte[] data)
	{
		otherDeviceCopies[key] = data;
	}

	/// <summary>
	/// Raises StateLoadConflicted while another device's copy waits, StateLoadSucceeded when the
	/// slot holds data and StateLoadFailed when it holds none.
	/// </summary>
	public void LoadFromCloud(int key)
	{
		if (otherDeviceCopies.ContainsKey(key))
		{
			version++;
			StateLoadConflicted?.Invoke(this, new ResolveConflictEventArgs(key + ":" + version));
		}
		else if (slots.ContainsKey(key))
		{
			StateLoadSucceeded?.Invoke(this, EventArgs.Empty);
		}
		else
		{
			StateLoadFailed?.Invoke(this, EventArgs.Empty);
		}
	}

	public byte[] GetKeyLoadedData(int key)
	{
		byte[] data;
		return slots.TryGetValue(key, out data) ? data : null;
	}

	public byte[] GetConflictedKeyLoadedData(int key)
	{
		byte[] data;
		return otherDeviceCopies.TryGetValue(key, out data) ? data : null;
	}

	public void SaveToCloud(int key, byte[] data)
	{
		slots[key] = data;
	}

	/// <summary>
	/// Stores the resolved copy and drops the other device's copy, if the version is the one the
	/// last conflict carried.
	/// </summary>
	public void ResolveState(int key, string resolveVersion, byte[] data)
	{
		if (!otherDeviceCopies.ContainsKey(key) || resolveVersion != key + ":" + version)
		{
			throw new InvalidOperationException("No conflict waits under version " + resolveVersion);
		}
		otherDeviceCopies.Remove(key);
		slots[key] = data;
	}

	public void LoadAchievements()
	{
		if (SignedIn)
		{
			AchievementLoadSucceeded?.Invoke(this, EventArgs.Empty);
		}
		else
		{
			AchievementLoadFailed?.Invoke(this, EventArgs.Empty);
		}
	}

	/// <summary>
	/// A copy of each achievement as it stands now.
	/// </summary>
	public List<AchievementData> GetAchievementData()
	{
		return achievements.ConvertAll(a => new AchievementData(a.Name, a.Id, a.State, a.CurrentSteps, a.TotalSteps));
	}

	public void CloseAchievementData()
	{
	}

	public void RevealAchievement(string id)
	{
		AchievementData achievement = Find(id);
		if (achievement.State == AchievementState.Hidden)
		{
			achievement.State = AchievementState.Revealed;
			Debug.Log("Achievement revealed: " + id);
		}
	}

	public void UnlockAchievement(string id)
	{
		AchievementData achievement = Find(id);
		if (achievement.State != AchievementState.Unlocked)
		{
			achievement.State = AchievementState.Unlocked;
			Debug.Log("Achievement unlocked: " + id);
		}
	}

	/// <summary>
	/// Unlocks it once its total is reached.
	/// </summary>
	public void IncrementAchievement(string id, int steps)
	{
		AchievementData achievement = Find(id);
		if (achievement.State != AchievementState.Unlocked)
		{
			achievement.CurrentSteps = Math.Min(achievement.TotalSteps, achievement.CurrentSteps + steps);
			Debug.Log("Achievement incremented: " + id + " " + achievement.CurrentSteps + "/" + achievement.TotalSteps);
			if (achievement.CurrentSteps >= achievement.TotalSteps)
			{
				UnlockAchievement(id);
			}
		}
	}

	public void SubmitScore(string leaderboardId, long score)
	{
		if (!leaderboards.ContainsKey(leaderboardId))
		{
			leaderboards[leaderboardId] = new List<long>();
		}
		leaderboards[leaderboardId].Add(score);
	}

	public void ShowAllLeaderBoards()
	{
		foreach (KeyValuePair<string, List<long>> board in leaderboards)
		{
			Debug.Log("Leaderboard " + board.Key + ": " + string.Join(", ", board.Value));
		}
	}

	private AchievementData Find(string id)
	{
		AchievementData achievement = achievements.Find(a => a.Id == id);
		if (achievement == null)
		{
			throw new ArgumentException("Unknown achievement " + id);
		}
		return achievement;
	}
}

/// <summary>
/// One achievement as Google Play Games services report it.
/// </summary>
public class AchievementData
{
	public AchievementData(string name, string id, AchievementState state, int currentSteps, int totalSteps)
	{
		Name = name;
		Id = id;
		State = state;
		CurrentSteps = currentSteps;
		TotalSteps = totalSteps;
	}

	public string Name { get; set; }
	public string Id { get; set; }
	public AchievementState State { get; set; }
	public int CurrentSteps { get; set; }
	public int TotalSteps { get; set; }
}
