using UnityEngine;

/// <summary>
/// Example script showing how to use an item slot in order to store a single inventory item.
/// </summary>

[AddComponentMenu("NGUI/Examples/UI Storage Slot")]
public class UIStorageSlot : UIItemSlot
{
	public UIItemStorage storage;
	/// <summary>
	/// Index into the storage that this slot displays and replaces.
	/// </summary>
	public int slot = 0;

	/// <summary>
	/// Inventory item displayed by this slot.
	/// </summary>

	protected override InvGameItem observedItem
	{
		get
		{
			// With no storage assigned, the slot shows no item.
			return (storage != null) ? storage.GetItem(slot) : null;
		}
	}

	/// <summary>
	/// Retrieve an item from the slot.
	/// </summary>

	protected override InvGameItem Replace (InvGameItem item)
	{
		// Without storage, the given item comes back unchanged, so nothing is swapped in.
		return (storage != null) ? storage.Replace(slot, item) : item;
	}
}
