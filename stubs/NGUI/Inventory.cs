// Stand-in for NGUI's inventory example: a database of base items found by id, game items with
// quality and level, equipment that equips items into slots and attaches their prefab at the
// matching InvAttachmentPoint, a grid storage, and UI slots that show an item and swap it on click.
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class InvBaseItem
{
	public enum Slot { None, Weapon, Shield, Body, Shoulders, Bracers, Boots, Trinket, _LastDoNotUse }

	public int id16;
	public string name;
	public Slot slot = Slot.None;
	public int minItemLevel = 1;
	public int maxItemLevel = 50;
	public GameObject attachment;
	public Color color = Color.white;
	public string iconName = "";
}

[System.Serializable]
public class InvGameItem
{
	public enum Quality { Broken, Cursed, Damaged, Worn, Sturdy, Polished, Improved, Crafted, Superior, Enchanted, Epic, Legendary, _LastDoNotUse }

	[SerializeField] int mBaseItemID = 0;
	public Quality quality = Quality.Sturdy;
	public int itemLevel = 1;
	InvBaseItem mBaseItem;

	public InvGameItem(int id, InvBaseItem bi) { mBaseItemID = id; mBaseItem = bi; }

	public InvBaseItem baseItem
	{
		get { if (mBaseItem == null) mBaseItem = InvDatabase.FindByID(mBaseItemID); return mBaseItem; }
	}

	/// The quality followed by the base item's name, e.g. "Epic Sword".
	public string name { get { return baseItem != null ? quality + " " + baseItem.name : null; } }
}

/// Item ids are 32-bit: the database id in the upper 16 bits, the item's id16 in the lower ones.
public class InvDatabase : MonoBehaviour
{
	static public List<InvDatabase> list = new List<InvDatabase>();

	public int databaseID = 0;
	public List<InvBaseItem> items = new List<InvBaseItem>();

	protected virtual void OnEnable() { if (!list.Contains(this)) list.Add(this); }
	protected virtual void OnDisable() { list.Remove(this); }

	public InvBaseItem GetItem(int id16)
	{
		foreach (InvBaseItem item in items) if (item.id16 == id16) return item;
		return null;
	}

	static public InvBaseItem FindByID(int id32)
	{
		int dbID = id32 >> 16;
		foreach (InvDatabase db in list)
			if (db != null && db.databaseID == dbID) return db.GetItem(id32 & 0xFFFF);
		return null;
	}
}

public class InvEquipment : MonoBehaviour
{
	InvGameItem[] mItems;

	/// Puts the item in the slot and returns what was there; an item made for another slot is handed back unchanged.
	public InvGameItem Replace(InvBaseItem.Slot slot, InvGameItem item)
	{
		InvBaseItem baseItem = item != null ? item.baseItem : null;
		if (slot == InvBaseItem.Slot.None || slot == InvBaseItem.Slot._LastDoNotUse) return item;
		if (baseItem != null && baseItem.slot != slot) return item;

		if (mItems == null) mItems = new InvGameItem[(int)InvBaseItem.Slot._LastDoNotUse - 1];
		InvGameItem prev = mItems[(int)slot - 1];
		mItems[(int)slot - 1] = item;

		foreach (InvAttachmentPoint ip in GetComponentsInChildren<InvAttachmentPoint>())
			if (ip.slot == slot) ip.Attach(baseItem != null ? baseItem.attachment : null);
		return prev;
	}

	public InvGameItem Equip(InvGameItem item)
	{
		if (item == null || item.baseItem == null) return item;
		return Replace(item.baseItem.slot, item);
	}

	public InvGameItem GetItem(InvBaseItem.Slot slot)
	{
		int index = (int)slot - 1;
		if (mItems == null || index < 0 || index >= mItems.Length) return null;
		return mItems[index];
	}
}

public class UIItemStorage : MonoBehaviour
{
	public int maxItemCount = 8;
	public int maxRows = 4;
	public int maxColumns = 4;
	public GameObject template;
	public int spacing = 128;
	public int padding = 10;

	List<InvGameItem> mItems = new List<InvGameItem>();

	public List<InvGameItem> items
	{
		get { while (mItems.Count < maxItemCount) mItems.Add(null); return mItems; }
	}

	public InvGameItem GetItem(int slot) { return slot >= 0 && slot < items.Count ? mItems[slot] : null; }

	public InvGameItem Replace(int slot, InvGameItem item)
	{
		if (slot < 0 || slot >= maxItemCount) return item;
		InvGameItem prev = items[slot];
		mItems[slot] = item;
		return prev;
	}

	/// Lays out one slot per stored item from the template, row by row, each bound to its index.
	protected virtual void Start()
	{
		if (template == null) return;
		int count = 0;
		for (int y = 0; y < maxRows && count < maxItemCount; ++y)
		{
			for (int x = 0; x < maxColumns && count < maxItemCount; ++x)
			{
				GameObject go = NGUITools.AddChild(gameObject, template);
				go.transform.localPosition = new Vector3(padding + (x + 0.5f) * spacing, -padding - (y + 0.5f) * spacing, 0f);
				UIStorageSlot slot = go.GetComponent<UIStorageSlot>();
				if (slot != null)
				{
					slot.storage = this;
					slot.slot = count;
				}
				++count;
			}
		}
	}
}

/// A slot shows its item's name and icon; a click picks the item up, and a click on a slot while
/// carrying one puts it there and picks up what the slot held.
public abstract class UIItemSlot : MonoBehaviour
{
	public UISprite icon;
	public UIWidget background;
	public UILabel label;

	static protected InvGameItem mDraggedItem;

	InvGameItem mItem;
	string mText; // the label's own text, shown while the slot is empty; null until the first refresh

	abstract protected InvGameItem observedItem { get; }
	abstract protected InvGameItem Replace(InvGameItem item);

	protected virtual void OnClick()
	{
		if (mDraggedItem != null) OnDrop(null);
		else if (mItem != null) mDraggedItem = Replace(null);
	}

	protected virtual void OnDrag(Vector2 delta)
	{
		if (mDraggedItem == null && mItem != null) mDraggedItem = Replace(null);
	}

	protected virtual void OnDrop(GameObject go)
	{
		mDraggedItem = Replace(mDraggedItem);
		Refresh();
	}

	protected virtual void Update() { Refresh(); }

	void Refresh()
	{
		InvGameItem i = observedItem;
		if (mItem == i && mText != null) return;
		mItem = i;
		if (mText == null) mText = label != null ? label.text : "";
		InvBaseItem baseItem = i != null ? i.baseItem : null;
		if (label != null) label.text = i != null ? i.name : mText;
		if (icon != null)
		{
			icon.enabled = baseItem != null;
			if (baseItem != null) icon.spriteName = baseItem.iconName;
		}
		if (background != null) background.color = baseItem != null ? baseItem.color : Color.white;
	}
}
