/*
 * Binds an NGUI item slot to one slot of an InvEquipment. The slot displays what that equipment
 * slot holds, and swaps go through equipment.Replace, which only accepts items of a matching type.
 */
using UnityEngine;

/// <summary>
/// Example script showing how it's possible to create custom slot logic. This script lets the player put items
/// into specified slots of the InvEquipment component, so long as the item is of the same type as the equipment slot.
/// </summary>

[AddComponentMenu("NGUI/Examples/UI Equipment Slot")]
public class UIEquipmentSlot : UIItemSlot
{
	public InvEquipment equipment;
	public InvBaseItem.Slot slot;

	protected override InvGameItem observedItem
	{
		get { return (equipment != null) ? equipment.GetItem(slot) : null; }
	}

	protected override InvGameItem Replace (InvGameItem item)
	{
		// With no equipment assigned, the offered item is handed back unchanged and nothing is
		// stored.
		return (equipment != null) ? equipment.Replace(slot, item) : item;
	}
}
