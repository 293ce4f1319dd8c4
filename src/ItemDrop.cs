/*
 * Spawns a burst of item copies, flings them outward for FlyAwayTime, then pulls each one toward
 * Target. CreateItems builds the items with a matching random direction for each, keeping
 * itemDrops and directions index-aligned, and starts the timer; FixedUpdate does nothing until
 * then. Colliders stay off during the burst and are turned back on by a delayed ReenableColliders.
 * Once every item is inactive or destroyed, the component removes itself.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ItemDrop : MonoBehaviour
{
	public GameObject Target;
	public float FlyAwayTime = 0.5f;
	public float TravelSpeed = 60.0f;

    private List<GameObject> itemDrops;
    private float startTime;
    private bool started;
	private List<Vector3> directions;

	public void CreateItems(ItemDropContainer[] items)
	{
		itemDrops = new List<GameObject>();
		directions = new List<Vector3>();
		for (int itemDropIndex = 0; itemDropIndex < items.Length; itemDropIndex++) 
		{
			// Random.Range with ints excludes the maximum, so MinDrops 1 and MaxDrops 3 yields 1
			// or 2 copies; equal bounds give exactly that many.
			int numberOfDropsToCreate = UnityEngine.Random.Range(items[itemDropIndex].MinDrops,items[itemDropIndex].MaxDrops);
			for(int dropIndex = 0; dropIndex < numberOfDropsToCreate; dropIndex++){
				GameObject newItem = (GameObject) Instantiate(items[itemDropIndex].Item, gameObject.transform.position, Quaternion.identity);
			    //defers adding colliders until they are more spread out, else cause a lot of jerking camera and super animation boost
                Collider col = newItem.collider;
                if (col != null)
                {
                    col.enabled = false;
                }
                itemDrops.Add(newItem);
				float dirX = UnityEngine.Random.Range(-1f,1f);
				// Y is kept non-negative, so every item flies level or upward and never down.
				float dirY = UnityEngine.Random.Range(0f,1f);
				float dirZ = UnityEngine.Random.Range(-1f,1f);
				Vector3 newDirection = new Vector3(dirX,dirY,dirZ);
				newDirection.Normalize();
				directions.Add(newDirection);
			}
		} 
		startTime = Time.time;
		started = true;
        Invoke("ReenableColliders", FlyAwayTime);
	}
    

    private void Awake()
    {
        started = false;

    }

    private void FixedUpdate()
    {
        if (itemDrops != null && started)
        {
            // Burst phase: items move along their own directions. The indices still line up here
            // because nothing is removed from itemDrops until the homing phase.
            if (Time.time - startTime < FlyAwayTime)
            {
                float distanceToMove = Time.deltaTime * TravelSpeed;
                for (int i = 0; i < itemDrops.Count; i++)
                {
                    itemDrops[i].transform.position = itemDrops[i].transform.position + (directions[i] * distanceToMove);
					
                }

            }
            else
            {
                float distanceToMove = TravelSpeed * Time.deltaTime;
                // Items that are inactive (collected) or destroyed are gathered and removed after
                // the loop, because removing from itemDrops while enumerating it would throw.
                List<GameObject> removeList = new List<GameObject>();
                foreach (GameObject curItem in itemDrops)
                {
                    if (curItem != null && curItem.activeInHierarchy)
                    {
                        curItem.transform.position = Vector3.MoveTowards(curItem.transform.position, Target.transform.position, distanceToMove);
                    }
                    else
                    {
                        removeList.Add(curItem);
                    }
                }
                foreach (GameObject removeItem in removeList)
                {
                    itemDrops.Remove(removeItem);
                }
            }

            if (itemDrops.Count == 0)
            {
                // Destroys only this component and leaves the ItemDrops GameObject in place.
                Destroy(this);
            }
        }
    }

    private void ReenableColliders()
    {
        foreach (GameObject curItem in itemDrops)
        {
            Collider col = curItem.collider;
            if (col != null && col.enabled == false)
            {
                col.enabled = true;
            }
        }
    }


	[Serializable]
	public class ItemDropContainer
	{
		public GameObject Item;
		public int MaxDrops;
		public int MinDrops;
		public ItemDropContainer(GameObject item,int min, int max)
		{
            Item = item;
            MinDrops = min;
            MaxDrops = max;
		}
	}

    
}
