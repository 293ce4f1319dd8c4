/*
 * Moves the storm forward along x and carries every blowable object it touches along with it. On
 * each physics step, every target is shifted by a fixed x and y push plus a random z jitter.
 * Objects are matched by component name, the component must implement IBlowableObject, and its
 * ParentObject is what gets moved. Everything caught is destroyed when the storm is disabled.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class WindStormCollider : MonoBehaviour
{
	System.Random random;
	List<GameObject> targets;
	
	public string[] ComponentsBlowable =
	{
		"DamageDealer",
		"CoinCollected",
		"LifeCollected",
		"PowerUpBase",
	};
	public float TravelSpeed = 20f;
	
	public float YDirection = 25;
	public float XDirection = 15;
	public float ZRange = 30;
	
	Vector3 travelVector;
	
	void Awake()
	{
		targets = new List<GameObject>();
		random = new System.Random();
		
		// TravelSpeed is read only here in Awake, so changing it afterwards has no effect on
		// movement.
		travelVector = new Vector3(TravelSpeed, 0, 0);
	}
	
	void FixedUpdate()
	{
		// Always move, forward constantly
		transform.position = transform.position + (travelVector * Time.deltaTime);
		
		// From the center-point of the Wind Storm, blow the targets away, and let gravity bring them down shortly
		foreach (GameObject target in targets)
		{
			target.transform.position = target.transform.position + (GetRandomVector() * Time.deltaTime);
		}
	}
					
	
	Vector3 GetRandomVector()
	{
		float x = XDirection;
		float y = YDirection;
		// NextDouble lies in [0,1), and subtracting 0.5 gives [-0.5,0.5). With ZRange 30, the z
		// push therefore falls in [-15,15).
		float z = (((float)random.NextDouble()) - 0.5f) * ZRange;
		
		return new Vector3(x,y,z);
		
	}
	
	void OnDisable()
	{
		foreach (GameObject go in targets)
		{
			Destroy (go);
		}
		
		targets.Clear();
	}
	
	void OnTriggerEnter(Collider col)
	{		
		bool foundBlowable = false;
		GameObject parent = null;
		
		for(int i = 0; i < ComponentsBlowable.Length && !foundBlowable; i++)
		{
			Component comp = col.GetComponent(ComponentsBlowable[i]);
			
			if (comp != null && comp is IBlowableObject)
			{
				foundBlowable = true;
				parent = (comp as IBlowableObject).ParentObject;
			}
		}
		
		if (foundBlowable && parent != null)
		{
			targets.Add(parent);
		}
	}
}
