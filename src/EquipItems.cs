/*
 * Equips the configured item IDs once at start on this object's InvEquipment, adding that
 * component if it is absent, then removes this script.
 */
using UnityEngine;

/// <summary>
/// Simple example script showing how to equip several items at start.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Items")]
public class EquipItems : MonoBehaviour
{
	/// <summary>
	/// Array of item IDs.
	/// </summary>

	public int[] itemIDs;

	/// <summary>
	/// Upon start, equip all of the specified items.
	/// </summary>

	void Start ()
	{
		if (itemIDs != null && itemIDs.Length > 0)
		{
			// This script can also be added to the inventory itself (for ease of use in prefabs)
			InvEquipment eq = GetComponent<InvEquipment>();
			if (eq == null) eq = gameObject.AddComponent<InvEquipment>();

			// The int overload of Random.Range excludes its maximum, so qualities 0 through 11 are
			// drawn.
			int qualityCount = 12;

			for (int i = 0, imax = itemIDs.Length; i < imax; ++i)
			{
				int id = itemIDs[i];
				InvBaseItem bi = InvDatabase.FindByID(id);

				if (bi != null)
				{
					InvGameItem gi = new InvGameItem(id, bi);
					gi.quality = (InvGameItem.Quality)UnityEngine.Random.Range(0, qualityCount);
					gi.itemLevel = NGUITools.RandomRange(bi.minItemLevel, bi.maxItemLevel);
					eq.Equip(gi);
				}
				else
				{
					// An unknown ID is skipped with a warning, and the remaining IDs are still
					// equipped.
					Debug.LogWarning("Can't resolve the item ID of " + id);
				}
			}
		}

		// This runs even when itemIDs is null or empty, so the script never remains after Start.
		Destroy(this);
	}
}
