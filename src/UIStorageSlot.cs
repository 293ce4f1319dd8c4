/*
 * Binds an item slot to index slot of a UIItemStorage, so reads and swaps go through that storage.
 * With no storage assigned, the slot shows as empty and returns any item offered to it.
 */
using UnityEngine;

/// <summary>
/// Slot script used by the storage. Doesn't do anything unique, only specifies where to get the information from.
/// </summary>

[AddComponentMenu("NGUI/Examples/UI Storage Slot")]
public class UIStorageSlot : UIItemSlot
{
	public UIItemStorage storage;
	public int slot = 0;

	protected override InvGameItem observedItem
	{
		get { return (storage != null) ? storage.GetItem(slot) : null; }
	}

	protected override InvGameItem Replace (InvGameItem item)
	{
		return (storage != null) ? storage.Replace(slot, item) : item;
	}
}
