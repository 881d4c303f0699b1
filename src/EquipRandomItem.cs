using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Example script showing how it's possible to equip a random item.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Random Item")]
public class EquipRandomItem : MonoBehaviour
{
	public InvEquipment equipment;

	void OnClick ()
	{
		if (equipment == null) return;
		// Draws only from the first database in InvDatabase.list.
		List<InvBaseItem> list = InvDatabase.list[0].items;
		if (list.Count == 0) return;

		// Integer Random.Range(0, 12) gives a quality of 0 to 11.
		int maxQuality = (int)InvGameItem.Quality._LastDoNotUse;

		// Select the random item
		int index = Random.Range(0, list.Count);
		// The list position, not the item's own ID, is what gets passed to InvGameItem.
		InvBaseItem bi = list[index];

		// Create an inventory item
		InvGameItem item = new InvGameItem(index, bi);

		// Set random quality and item level
		item.quality = (InvGameItem.Quality)Random.Range(0, maxQuality);
		item.itemLevel = NGUITools.RandomRange(bi.minItemLevel, bi.maxItemLevel);

		// Equip the inventory item
		equipment.Equip(item);
	}
}
