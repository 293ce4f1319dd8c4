/*
 * On click, builds an InvGameItem from a random entry of the first database's item list, gives it
 * a random quality and level, and equips it on the assigned equipment.
 */
using UnityEngine;

/// <summary>
/// Attach this script to any object that has a collider and should equip a new random item when clicked on.
/// Uses item IDs defined in InvDatabase found in the child folder of the same name.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Random Item")]
public class EquipRandomItem : MonoBehaviour
{
	public InvEquipment equipment;

	void OnClick ()
	{
		if (equipment == null) return;
		// Only InvDatabase.list[0] is used, and indexing it throws if the database list has no
		// entries.
		var list = InvDatabase.list[0].items;
		if (list.Count == 0) return;

		// The int overload of Random.Range excludes its maximum, so qualities 0 through 11 are
		// drawn.
		int qualityCount = 12;

		// Choose a random item ID
		int rand = Random.Range(0, list.Count);
		// rand is a position in the list, and the same value is passed as the ID to InvGameItem
		// below.
		InvBaseItem bi = list[rand];

		// This game item will end up as the equipment is an InvGameItem.
		// You can also use 'InvBaseItem' as well, in which case the result would have been the same as it would
		// auto-create in item on 'Equip'. Using InvGameItem directly just allows you to do custom modifications to it,
		// such as changing the item's cost based off its quality.
		InvGameItem item = new InvGameItem(rand, bi);

		// Give it a random quality
		item.quality = (InvGameItem.Quality)Random.Range(0, qualityCount);

		// Give it a random level
		item.itemLevel = NGUITools.RandomRange(bi.minItemLevel, bi.maxItemLevel);

		// Replace the currently equipped weapon
		equipment.Equip(item);
	}
}
