using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Hands out copies of the named prefabs and takes them back after a delay, hidden, for reuse.
/// </summary>
public class ObjectPoolManager : MonoBehaviour
{
	public GameObject[] Prefabs;
	private readonly Dictionary<string, Queue<GameObject>> pool = new Dictionary<string, Queue<GameObject>>();
	private readonly List<PendingReturn> pendingReturns = new List<PendingReturn>();

	/// <summary>
	/// Reuses a returned copy of the prefab with that name, or creates one.
	/// </summary>
	public GameObject GetGameObject(string name, Vector3 position, Quaternion rotation)
	{
		Queue<GameObject> free;
		if (pool.TryGetValue(name, out free) && free.Count > 0)
		{
			GameObject go = free.Dequeue();
			go.transform.position = position;
			go.transform.rotation = rotation;
			go.SetActive(true);
			return go;
		}
		return (GameObject)Instantiate(Array.Find(Prefabs, prefab => prefab.name == name), position, rotation);
	}

	/// <summary>
	/// Hides the object after the delay, in game time, and keeps it for the next GetGameObject.
	/// </summary>
	public void ReturnGameObject(string name, GameObject go, float delay)
	{
		pendingReturns.Add(new PendingReturn { Name = name, GameObject = go, Time = Time.time + delay });
	}

	private void Update()
	{
		foreach (PendingReturn pending in pendingReturns.FindAll(p => p.Time <= Time.time))
		{
			pendingReturns.Remove(pending);
			pending.GameObject.SetActive(false);
			if (!pool.ContainsKey(pending.Name))
			{
				pool[pending.Name] = new Queue<GameObject>();
			}
			pool[pending.Name].Enqueue(pending.GameObject);
		}
	}

	private class PendingReturn
	{
		public string Name;
		public GameObject GameObject;
		public float Time;
	}
}
