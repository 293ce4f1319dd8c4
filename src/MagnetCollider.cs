/*
 * Pulls collectibles toward Target. Objects that enter the trigger and carry any of the listed
 * components are moved toward Target on every physics step. Once this component is disabled, a
 * repeating invoke keeps moving the remaining objects until none are left.
 */
using UnityEngine;
using System.Collections.Generic;

public class MagnetCollider : MonoBehaviour 
{
	List<GameObject> collectibles;
	
	public float Speed;
	public GameObject Target;
	public string[] ComponentsCollectible =
	{
		"CoinCollected",
		"LifeCollected",
		"PowerUpBase",
	};
	/// <summary>
	/// This is the interval of the FinishCollecting invoke, and FinishCollecting multiplies Speed
	/// by it. As a result the pull per second roughly matches FixedUpdate's: with Speed 10, each
	/// call moves an object 0.3 units.
	/// </summary>
	float repeatRate = 0.03f;
	
	void Awake()
	{
		collectibles = new List<GameObject>();
	}
	
	void FinishCollecting()
	{
		float scaledSpeed = Speed * repeatRate;
		List<GameObject> removePile = new List<GameObject>();
		
		foreach (GameObject go in collectibles)
		{
			if (go != null && go.activeInHierarchy)
			{
				go.transform.position = Vector3.MoveTowards(go.transform.position, Target.transform.position, scaledSpeed);
			}
			else
			{
				// Destroyed or deactivated objects are collected here and removed after the loop,
				// because removing from the list during foreach would throw.
				removePile.Add(go);
			}
		}
		
		foreach (GameObject go in removePile)
		{
			collectibles.Remove(go);
		}
		
		if (collectibles.Count == 0)
		{
			// This stops the repeating FinishCollecting call that OnDisable started, once there is
			// nothing left to pull.
			CancelInvoke();
		}
	}
	
	void FixedUpdate()
	{
		float scaledSpeed = Speed * Time.deltaTime;
		List<GameObject> removePile = new List<GameObject>();
		
		foreach (GameObject go in collectibles)
		{
			if (go != null && go.activeInHierarchy)
			{
				go.transform.position = Vector3.MoveTowards(go.transform.position, Target.transform.position, scaledSpeed);
			}
			else
			{
				removePile.Add(go);
			}
		}
		
		foreach (GameObject go in removePile)
		{
			collectibles.Remove(go);
		}
	}
	
	void OnDisable()
	{
		if (collectibles.Count > 0)
		{
			InvokeRepeating("FinishCollecting", 0, repeatRate);
		}
	}
	
	void OnTriggerEnter(Collider col)
	{
		// With no Target set, nothing is collected, so pickups that touch the magnet before
		// PowerUpMagnet assigns Target are ignored.
		if (Target != null)
		{
			bool foundCollectible = false;
			for (int i = 0; i < ComponentsCollectible.Length && !foundCollectible; i++)
			{
				if (col.GetComponent(ComponentsCollectible[i]) != null)
				{
					foundCollectible = true;
				}
			}
				
			if (foundCollectible)
			{
				collectibles.Add(col.gameObject);
			}
		}
	}
}
