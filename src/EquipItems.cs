/*
 * On start, equips each listed item ID once onto this object's equipment component, adding that
 * component if it is absent, then removes this script. IDs that the database cannot resolve are
 * skipped with a warning.
 */
using UnityEngine;

/// <summary>
/// Example script showing how you can attach items to an equipment manager.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Items")]
public class EquipItems : MonoBehaviour
{
	public int[] itemIDs;

	void Start ()
	{
		if (itemIDs != null && itemIDs.Length > 0)
		{
			InvEquipment inv = GetComponent<InvEquipment>();
			if (inv == null) inv = gameObject.AddComponent<InvEquipment>();

			int maxQuality = (int)InvGameItem.Quality._LastDoNotUse;

			for (int i = 0, imax = itemIDs.Length; i < imax; ++i)
			{
				int itemID = itemIDs[i];
				InvBaseItem baseItem = InvDatabase.FindByID(itemID);

				if (baseItem != null)
				{
					InvGameItem item = new InvGameItem(itemID, baseItem);
					// Integer Random.Range excludes its upper bound, so the _LastDoNotUse value is
					// never picked.
					item.quality = (InvGameItem.Quality)Random.Range(0, maxQuality);
					item.itemLevel = NGUITools.RandomRange(baseItem.minItemLevel, baseItem.maxItemLevel);
					inv.Equip(item);
				}
				else Debug.LogWarning("Can't resolve the item ID of " + itemID);
			}
		}
		Destroy(this);
	}
}
