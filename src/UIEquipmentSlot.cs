using UnityEngine;

/// <summary>
/// Example script showing how to use an item slot in order to store a single inventory item.
/// </summary>

[AddComponentMenu("NGUI/Examples/UI Equipment Slot")]
public class UIEquipmentSlot : UIItemSlot
{
	public InvEquipment equipment;
	public InvBaseItem.Slot slot;

	/// <summary>
	/// Inventory item displayed by this slot.
	/// </summary>

	protected override InvGameItem observedItem
	{
		get
		{
			// With no equipment assigned, the slot shows no item.
			return (equipment != null) ? equipment.GetItem(slot) : null;
		}
	}

	/// <summary>
	/// Retrieve an item from the slot.
	/// </summary>

	protected override InvGameItem Replace (InvGameItem item)
	{
		// Without equipment, the given item comes back unchanged, so nothing is swapped in.
		return (equipment != null) ? equipment.Replace(slot, item) : item;
	}
}
