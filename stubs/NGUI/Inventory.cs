/*
 * Stands in for NGUI's inventory example classes (not served by any registry): item kinds held in
 * databases, game items made from them, equipment with one item per slot, a storage of numbered
 * places, and the item slot that a click swaps with the item in hand.
 */
using System.Collections.Generic;
using UnityEngine;

public class InvBaseItem
{
	public enum Slot
	{
		None,
		Weapon,
		Shield,
		Body,
		Head,
		Hands,
		Feet,
		Trinket
	}

	public int id;
	public string name;
	public Slot slot;
	public int minItemLevel = 1;
	public int maxItemLevel = 50;
}

public class InvGameItem
{
	public enum Quality
	{
		Poor,
		Common,
		Fine,
		Good,
		Great,
		Superior,
		Rare,
		Exquisite,
		Masterwork,
		Heroic,
		Epic,
		Legendary
	}

	public Quality quality = Quality.Common;
	public int itemLevel = 1;

	public InvGameItem(int id, InvBaseItem baseItem)
	{
		this.baseItem = baseItem;
	}

	public InvBaseItem baseItem { get; private set; }
}

public class InvDatabase : MonoBehaviour
{
	private static readonly List<InvDatabase> databases = new List<InvDatabase>();

	public List<InvBaseItem> items = new List<InvBaseItem>();

	/// <summary>
	/// The databases of the loaded scene.
	/// </summary>
	public static InvDatabase[] list
	{
		get { return databases.FindAll(database => database != null).ToArray(); }
	}

	public static InvBaseItem FindByID(int id)
	{
		foreach (InvDatabase database in list)
		{
			InvBaseItem item = database.items.Find(candidate => candidate.id == id);
			if (item != null)
			{
				return item;
			}
		}
		return null;
	}

	private void OnEnable()
	{
		databases.Add(this);
	}

	private void OnDisable()
	{
		databases.Remove(this);
	}
}

public class InvEquipment : MonoBehaviour
{
	private readonly Dictionary<InvBaseItem.Slot, InvGameItem> equipped = new Dictionary<InvBaseItem.Slot, InvGameItem>();

	/// <summary>
	/// Puts the item into the slot of its kind; returns the item it replaced.
	/// </summary>
	public InvGameItem Equip(InvGameItem item)
	{
		return item == null ? null : Replace(item.baseItem.slot, item);
	}

	/// <summary>
	/// An item of another kind is refused and handed back; otherwise the slot's item comes back.
	/// </summary>
	public InvGameItem Replace(InvBaseItem.Slot slot, InvGameItem item)
	{
		if (item != null && item.baseItem.slot != slot)
		{
			return item;
		}
		InvGameItem previous = GetItem(slot);
		equipped[slot] = item;
		return previous;
	}

	public InvGameItem GetItem(InvBaseItem.Slot slot)
	{
		InvGameItem item;
		return equipped.TryGetValue(slot, out item) ? item : null;
	}
}

public class UIItemStorage : MonoBehaviour
{
	private readonly Dictionary<int, InvGameItem> items = new Dictionary<int, InvGameItem>();

	public InvGameItem GetItem(int slot)
	{
		InvGameItem item;
		return items.TryGetValue(slot, out item) ? item : null;
	}

	/// <summary>
	/// Returns the place's previous item.
	/// </summary>
	public InvGameItem Replace(int slot, InvGameItem item)
	{
		InvGameItem previous = GetItem(slot);
		items[slot] = item;
		return previous;
	}
}

public abstract class UIItemSlot : MonoBehaviour
{
	/// <summary>
	/// The item the player holds, picked up from one slot to be put into another.
	/// </summary>
	public static InvGameItem ItemInHand;

	/// <summary>
	/// The item the slot shows.
	/// </summary>
	protected abstract InvGameItem observedItem { get; }

	protected abstract InvGameItem Replace(InvGameItem item);

	private void OnClick()
	{
		if (ItemInHand != null || observedItem != null)
		{
			ItemInHand = Replace(ItemInHand);
		}
	}
}
